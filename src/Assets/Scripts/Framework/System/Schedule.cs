/*
 * Hands a callback and its delay, in real-time seconds, to the ScheduleHelper singleton.
 */
using System;

public static class Schedule
{
	public static void Action(Action callback, float delay)
	{
		SingletonGameObject<ScheduleHelper>.Instance().ScheduleAction(callback, delay);
	}
}
