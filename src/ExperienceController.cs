/*
 * Adds Gameplay.EXPERIENCE_PER_TICK to every subscribed EntityExperience on a repeating timer
 * started in Awake. Ticks do nothing until countExperience is called, because
 * shouldCountExperience starts false, and pauseCountingExperience stops them again without
 * cancelling the timer.
 */
using UnityEngine;
using System.Collections.Generic;

public class ExperienceController : MonoBehaviour
{
	private static ExperienceController instance;
	public List<EntityExperience> experienceHoarders = new List<EntityExperience> ();
	private bool shouldCountExperience;

	public static ExperienceController Instance {
		get {
			return instance;
		}
	}

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
		startCountingExperience ();
	}

	private void startCountingExperience ()
	{
		// The first call and each repeat are Gameplay.TIME_BETWEEN_EXPERIENCE_TICKS seconds apart.
		InvokeRepeating ("addExperience", Gameplay.TIME_BETWEEN_EXPERIENCE_TICKS, Gameplay.TIME_BETWEEN_EXPERIENCE_TICKS);
	}

	public void pauseCountingExperience ()
	{
		shouldCountExperience = false;
	}

	public void countExperience ()
	{
		shouldCountExperience = true;
	}

	public void addSubscriber (EntityExperience entityExperience)
	{
		experienceHoarders.Add (entityExperience);
	}

	private void addExperience ()
	{
		if (shouldCountExperience) {
			foreach (EntityExperience entityExperience in experienceHoarders) {
				entityExperience.addExperience (Gameplay.EXPERIENCE_PER_TICK);
			}
		}
	}
}
