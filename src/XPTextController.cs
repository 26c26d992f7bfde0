/*
 * Shows floating experience texts above a transform, reusing DamageText objects taken in Start
 * from the children of "/Buffers/XPTextBuffer". Awake sets the shared Instance first, so callers
 * need Start to have run before showText.
 */
using UnityEngine;

public class XPTextController : MonoBehaviour
{
	private DamageText[] damageTexts;
	private Transform damageTextsParent;
	private static XPTextController instance;
	private int intTemp;
	private float floatTemp;
	private Vector3 newPosition;

	public static XPTextController Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (Instance == null) {
			instance = this;
		}
	}

	void Start ()
	{
		InitialiseDamageTexts ();
	}

	private void InitialiseDamageTexts ()
	{
		damageTextsParent = GameObject.Find ("/Buffers/XPTextBuffer").transform;
		damageTexts = new DamageText[damageTextsParent.childCount];
		intTemp = 0;
		foreach (Transform tempDamageTextParent in damageTextsParent) {
			damageTexts [intTemp] = tempDamageTextParent.GetComponent<DamageText> ();
			intTemp++;
		}
	}

	/// <summary>
	/// For example, sign "+" and amount 80 show as "+80XP". Colour and scale are not set here, so
	/// the pooled text keeps its last ones.
	/// </summary>
	public void showText (Transform objectTranform, int amount, string sign)
	{
		DamageText damageText = getAvailableDamageText ();
		damageText.setDamage (sign + amount.ToString () + "XP");
		newPosition = objectTranform.position;
		// x moves up to 8 either side; y moves -1 to 1 and then 1 more, so the text sits 0 to 2
		// above the target.
		floatTemp = Random.Range (-8f, 8f);
		newPosition.x = newPosition.x + floatTemp;
		floatTemp = Random.Range (-1f, 1f);
		newPosition.y = newPosition.y + floatTemp;
		newPosition.y++;
		damageText.transform.position = newPosition;
		damageText.activate ();
	}

	private DamageText getAvailableDamageText ()
	{
		// The first free text is used; when all are busy, the first one is overwritten, so the
		// buffer needs at least one child.
		foreach (DamageText damageText in damageTexts) {
			if (damageText.isAvailable ()) {
				return damageText;
			}
		}
				
		return damageTexts [0];
	}
}
