/*
 * Plain data record for a promotion's name, time window and detail text.
 */
using System;

public class PromotionItem {
	public string name;
	public DateTime startTime;
	public DateTime endTime;
	public string detail;
}
