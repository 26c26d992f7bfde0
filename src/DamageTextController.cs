/*
 * Keeps a pool of DamageText components, taken from the children of "/Buffers/DamageTextBuffer",
 * and places one near a unit each time damage is shown. Awake registers the first instance as the
 * shared Instance and Start fills the pool, so showDamage needs Start to have run. The Damage
 * overload picks colour and scale, and the Transform overload fills, offsets and activates a free
 * text.
 */
using UnityEngine;

public class DamageTextController : MonoBehaviour
{
	private DamageText[] damageTexts;
	private Transform damageTextsParent;
	private Color damageColorTemp;
	private float floatTemp;
	private static DamageTextController instance;
	private int intTemp;
	private Vector3 newPosition;

	public static DamageTextController Instance {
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
		damageTextsParent = GameObject.Find ("/Buffers/DamageTextBuffer").transform;
		damageTexts = new DamageText[damageTextsParent.childCount];
		intTemp = 0;
		foreach (Transform tempDamageTextParent in damageTextsParent) {
			damageTexts [intTemp] = tempDamageTextParent.GetComponent<DamageText> ();
			intTemp++;
		}
	}

	public void showDamage (Damage damage)
	{
		// Crit hits use Gameplay's crit colour, all other hits the regular one.
		if (damage.isCrit) {
			damageColorTemp = Gameplay.Instance.DAMAGE_COLOR_CRIT;
		} else {
			damageColorTemp = Gameplay.Instance.DAMAGE_COLOR_REGULAR;
		}
				
		// Damage 25 gives scale 2.5.
		showDamage (damage.defendingUnit.transform, damage.damage, damageColorTemp, damage.damage / 10f);
	}

	public void showDamage (Transform objectTranform, int damage, Color color, float scale)
	{
		DamageText damageText = getAvailableDamageText ();
		damageText.setDamage (damage.ToString ());
		damageText.setColor (color);
		damageText.setScale (scale);
		newPosition = objectTranform.position;
		// x moves by up to 8 either side, and y by -0.8 to 1.2 plus 1, so the text lands 0.2 to
		// 2.2 above the unit.
		floatTemp = Random.Range (-8f, 8f);
		newPosition.x = newPosition.x + floatTemp;
		floatTemp = Random.Range (-0.8f, 1.2f);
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
