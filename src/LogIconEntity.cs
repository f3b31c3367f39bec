/*
 * Shows one user log entry, writing its parsed date as year/month/day hour:minute beside the
 * detail text.
 */
using UnityEngine;
using System;

using NHCore;
using NorveRio;
using NHDefine;
using SOEItemRepository;
using NHMagic;

public class LogIconEntity : NHGameObject {
	public UILabel dateLabel;
	public UILabel detailLabel;
	public TUserLog tUserLog;
	private DateTime date;

	public void SetData(TUserLog tUserLog)
	{
		this.tUserLog = tUserLog;
		
		date = DateTime.Parse(tUserLog.date);
		// Parts are not zero-padded, so 9:05 shows as 9:5.
		dateLabel.text = date.Year + "/" + date.Month + "/" + date.Day
			+ " " + date.Hour + ":" + date.Minute;
		detailLabel.text = tUserLog.detail;
	}
}
