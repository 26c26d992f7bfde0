/*
 * Shows a floating "+1 Level" text above a transform, drawing DamageText objects from the children
 * of "/Buffers/GeneralTextBuffer". The pool is filled in Start, after Awake has set the shared
 * Instance, so showText needs Start to have run.
 */
using UnityEngine;

public class LevelTextController : MonoBehaviour
{
	private DamageText[] damageTexts;
	private Transform damageTextsParent;
	private static LevelTextController instance;
	private int intTemp;
	private float floatTemp;
	private Vector3 newPosition;

	public static LevelTextController Instance {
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
		damageTextsParent = GameObject.Find ("/Buffers/GeneralTextBuffer").transform;
		damageTexts = new DamageText[damageTextsParent.childCount];
		intTemp = 0;
		foreach (Transform tempDamageTextParent in damageTextsParent) {
			damageTexts [intTemp] = tempDamageTextParent.GetComponent<DamageText> ();
			intTemp++;
		}
	}

	public void showText (Transform objectTranform)
	{
		DamageText damageText = getAvailableDamageText ();
		damageText.setDamage ("+1 Level");
		damageText.setColor (Gameplay.Instance.PLUS_LEVEL_TEXT_COLOR);
		damageText.setScale (2f);
		newPosition = objectTranform.position;
		// x moves up to 3 either side; y moves -1 to 1 and then 1 more, landing 0 to 2 above the
		// target.
		floatTemp = Random.Range (-3f, 3f);
		newPosition.x = newPosition.x + floatTemp;
		floatTemp = Random.Range (-1f, 1f);
		newPosition.y = newPosition.y + floatTemp;
		newPosition.y++;
		damageText.transform.position = newPosition;
		damageText.activate ();
	}

	private DamageText getAvailableDamageText ()
	{
		// Returns the first free text; if all are busy, the first one is overwritten.
		foreach (DamageText damageText in damageTexts) {
			if (damageText.isAvailable ()) {
				return damageText;
			}
		}
				
		return damageTexts [0];
	}
}
