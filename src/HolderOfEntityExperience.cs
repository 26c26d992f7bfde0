/// <summary>
/// What an EntityExperience tells its owner about; Unit and Team hold one.
/// </summary>
public interface HolderOfEntityExperience
{
	void levelChanged ();
	void experienceChanged ();
}
