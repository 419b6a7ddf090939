/*
 * Adds no members, so it behaves exactly like TaskBar.
 */
using UnityEngine;

public class TaskDailyBar : TaskBar
{
}
