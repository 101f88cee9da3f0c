/*
 * Shared ScriptableObject used as an event hub: components that reference it subscribe to its
 * delegate fields, and the matching Publish methods invoke a delegate only when it has
 * subscribers. It also carries state that several components read or write, namely the selected
 * room, background and hat indices and whether the pet is alive. Because it is an asset, every
 * component pointing at the same instance sees the same subscribers and values.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Managers/EventManager")]
public class EventManager : ScriptableObject
{
	public VoidEvent OnDayStart;
	public VoidEvent OnMorning;
	public VoidEvent OnMidDay;
	public VoidEvent OnNight;
	public VoidEvent OnHungry;
	public VoidEvent OnThirsty;
	public VoidEvent OnNoLongerHungry;
	public VoidEvent OnNoLongerThirsty;
	public VoidEvent OnTomoSpawned;
	public StringEvent OnTomoSaved;
	public StringEvent OnTomoLoaded;
	public VoidEvent OnStatsGenerated;
	public VoidEvent OnTomoDeath;
	public VoidEvent OnTomoFed;
	public VoidEvent OnTomoWatered;
	public VoidEvent OnRoomLoaded;
	public BoolEvent OnRoomScrolled;
	public BoolEvent OnHatScrolled;
	public BoolEvent OnBackgroundColorScrolled;
	public delegate void VoidEvent();
	public delegate void StringEvent(string value);
	public delegate void BoolEvent(bool value);

	/// <summary>
	/// Saved and restored by FileSerializer's settings methods, whole numbers of any sign.
	/// </summary>
	public int currentRoom;
	/// <summary>
	/// Written and read by the settings methods too, on the "bgc:" line, alongside currentHat on
	/// "hat:".
	/// </summary>
	public int currentBackground;
	public int currentHat;

	/// <summary>
	/// Cleared only by PublishOnTomoDeath among the code here; DayManager reads it to decide
	/// whether a new day counts.
	/// </summary>
	public bool TomoAlive;

	public void PublishOnDayStart() => OnDayStart?.Invoke();

	public void PublishOnMorning() => OnMorning?.Invoke();

	public void PublishOnMidDay() => OnMidDay?.Invoke();

	public void PublishOnNight() => OnNight?.Invoke();

	public void PublishOnHungry() => OnHungry?.Invoke();

	public void PublishOnThirsty() => OnThirsty?.Invoke();

	public void PublishOnNoLongerHungry() => OnNoLongerHungry?.Invoke();

	public void PublishOnNoLongerThirsty() => OnNoLongerThirsty?.Invoke();

	public void PublishOnTomoSpawned() => OnTomoSpawned?.Invoke();

	public void PublishOnTomoSaved(string value) => OnTomoSaved?.Invoke(value);

	public void PublishOnTomoLoaded(string value) => OnTomoLoaded?.Invoke(value);

	public void PublishOnStatsGenerated() => OnStatsGenerated?.Invoke();

	public void PublishOnTomoDeath()
	{
		// Subscribers run before TomoAlive is set to false, so during their callbacks the pet
		// still reads as alive.
		OnTomoDeath?.Invoke();
		TomoAlive = false;
	}

	public void PublishOnTomoFed() => OnTomoFed?.Invoke();

	public void PublishOnTomoWatered() => OnTomoWatered?.Invoke();

	public void PublishOnRoomLoaded() => OnRoomLoaded?.Invoke();

	public void PublishOnRoomScrolled(bool value) => OnRoomScrolled?.Invoke(value);
	
	public void PublishHatScrolled(bool value) => OnHatScrolled?.Invoke(value);

	public void PublishBackroundColorScrolled(bool value) => OnBackgroundColorScrolled?.Invoke(value);
}
