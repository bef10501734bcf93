/*
 * Decides on each PutAward call whether one ticket award is added to the given awards, following
 * fixed '+'/'-' rows in _awardMap. A '+' at the current call index within the current period means
 * a bonus. The period index, the call count within the period and the period start are kept in
 * storage atoms, so the schedule survives restarts. Each call also reports the 1-based period and
 * call number to analytics.
 */
using System;
using System.Linq;
using Assets.game.logic.analytics;
using Assets.game.model.shared.award;
using DraneTro.Async;
using DraneTro.Storage;
using DraneTro.Unity;


namespace Assets.game.logic.adSkinnerBox {
	public class AdSkinnerBox {
		private readonly IAnalytics _analytics = Locator.Resolve<IAnalytics>();
		private readonly IStorage _storage = Locator.Resolve<IStorage>();

		private readonly IMutableAtom<DateTime> _lastDate;
		private readonly IMutableAtom<int> _day;
		private readonly IMutableAtom<int> _num;

		private readonly string[] _awardMap = {
			"++++-++-+---+----+--+---------+-----+---+----------+",
			"+-+++-+-++----+-------+----+--+-+----+----+-----------+",
			"-+--+++-+---+---+---------+-+-----+-------------+",
			"+--++--+--+-+------++---+------+--------+----+",
			"-+-++--+-+----++++---------+------+-------+------+",
			"--++-+-++---+-------+---------+------+-----+",
			"++-+-+-++-+-+-----+--+---------+-----+---+----------+-+"
		};

		public AdSkinnerBox() {
			_lastDate = AtomStorage.DateTimeValue(_storage, "adskbox.ld");
			_day = AtomStorage.SafeIntValue(_storage, "adskbox.d");
			_num = AtomStorage.SafeIntValue(_storage, "adskbox.n");

			// On a first run this stamps the current time, so the first 12-hour window starts now
			// and not at DateTime's default.
			if(_lastDate.value == default(DateTime)) _lastDate.value = DateTime.Now;
		}

		public AwardDef[] PutAward(AwardDef[] awards) {
			// _day advances by exactly one however many 12-hour spans have passed. The new window
			// starts at this call, not at the previous boundary.
			if(DateTime.Now - _lastDate.value >= TimeSpan.FromHours(12)) {
				_lastDate.value = DateTime.Now;
				_num.value = 0;
				_day.value++;
			}

			// Rows repeat by period: with seven rows, period 9 uses row 2. A call index past the
			// row's length never gets a bonus.
			var todayMap = _awardMap[_day.value % _awardMap.Length];
			var isBonus = _num.value < todayMap.Length && todayMap[_num.value] == '+';
			
			_analytics.TrackAdSkinnerBox(_day.value + 1, _num.value + 1);
			_num.value++;
			// Union also drops any awards that are equal under AwardDef's equality.
			return !isBonus ? awards : awards.Union(new[] {AwardDef.NewTicketAward(1)}).ToArray();
		}
	}
}
