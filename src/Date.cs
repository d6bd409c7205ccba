/*
 * Mutable day/month/year date that advances one day at a time and raises the static DateChanged
 * event for each component it changes. February is always counted as 28 days. Moving from
 * 31.12.2000 sets Day, Month and Year in turn, which raises three events.
 */
using System;

public class Date {
	public const string DayKey = "day";
	public const string MonthKey = "month";
	public const string YearKey = "year";

	private int _day;
	private int _month;
	private int _year;

	private static readonly int[] DaysInMonth = {31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31};

	public static event Action<Date> DateChanged;

	public Date()
	: this(1, 1, 2000) {}

	public Date(int day, int month, int year) {
		_day = day;
		_month = month;
		_year = year;
	}

	/// <summary>
	/// Gives two-digit day and month without the year; for example, 5 March gives "05.03".
	/// </summary>
	public override string ToString() {
		return Day.ToString("00") + "." + Month.ToString("00");
	}

	public int Day {
		get {
			return _day;
		}
		private set {
			_day = value;
			if (DateChanged != null) {
				DateChanged(this);
			}
		}
	}

	public int Month {
		get {
			return _month;
		}
		private set {
			_month = value;
			if (DateChanged != null) {
				DateChanged(this);
			}
		}
	}

	public int Year {
		get {
			return _year;
		}
		private set {
			_year = value;
			if (DateChanged != null) {
				DateChanged(this);
			}
		}
	}

	public void NextDay() {
		// DaysInMonth is zero-based, so Month must be 1 to 12; 28.02 rolls over to 01.03.
		if (Day < DaysInMonth[Month - 1]) {
			Day++;
		} else {
			Day = 1;
			NextMonth();
		}
	}

	public void NextMonth() {
		if (Month < 12) {
			Month++;
		} else {
			Month = 1;
			Year++;
		}
	}
}
