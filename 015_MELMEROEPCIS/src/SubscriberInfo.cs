/*
 * Works out when a subscription's schedule next fires and answers poll queries. NextQueryTime
 * takes a base time and walks it through GetPatMonth, GetPatDayOfMonth, GetPatDayOfWeek,
 * GetPatHour, GetPatMinute and GetPatSecond, in that order. Each step parses its schedule field
 * with CheckPattern into a sorted list of allowed values and moves the date forward to the next
 * allowed value, zeroing finer fields. When a step carries into a larger unit, it calls back into
 * the coarser steps. CheckPattern reports errors through an out FaultException and a false result
 * rather than throwing, and GetQueryResults picks a query builder by query name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using MELMERO.EPCIS.Interface;
using System.ServiceModel;

namespace MELMERO.EPCIS
{
	public class SubscriberInfo
	{
		/// <summary>
		/// Every schedule field is read through controls.schedule of this request, so NextQueryTime
		/// needs it, its controls and its schedule to be non-null before any field is checked.
		/// </summary>
		private Subscribe _SubscriptionParam = null;
		private Subscribe SubscriptionParam
		{
			get
			{
				return _SubscriptionParam;
			}
		}

		/// <summary>
		/// Characters allowed after whitespace is removed; any other character makes CheckPattern
		/// fail with a format fault.
		/// </summary>
		private static string VALID_PATTERN_CHARS = "0123456789,[]-";
		/// <summary>
		/// Only these characters are collected into the current value token; brackets and commas
		/// act purely as delimiters.
		/// </summary>
		private static string VALID_DIGIT_CHARS = "0123456789-";
		// Наибольшее значение, допустимое в полях расписания (секунды и минуты)
		private const int MAX_SCHEDULE_VALUE = 59;

		/// <summary>
		/// Конструктор класса. 
		/// </summary>
		public SubscriberInfo
			(
			Subscribe	SubscriptionParam
			)
		{
			_SubscriptionParam = SubscriptionParam;
		}

		/// <summary>
		/// When set, the search starts one second after this time; otherwise it starts one second
		/// before the current time.
		/// </summary>
		private DateTime? CurrQueryTime
		{
			get;
			set;
		}

		/// <summary>
		/// Дата и время для следующего запроса по заданной подписке
		/// </summary>
		public DateTime? NextQueryTime
		{
			get
			{
				if (SubscriptionParam.controls.schedule == null) return null;

				if (
					String.IsNullOrWhiteSpace(SubscriptionParam.controls.schedule.month)
					&& String.IsNullOrWhiteSpace(SubscriptionParam.controls.schedule.dayOfMonth)
					&& String.IsNullOrWhiteSpace(SubscriptionParam.controls.schedule.dayOfWeek)
					&& String.IsNullOrWhiteSpace(SubscriptionParam.controls.schedule.hour)
					&& String.IsNullOrWhiteSpace(SubscriptionParam.controls.schedule.minute)
					&& String.IsNullOrWhiteSpace(SubscriptionParam.controls.schedule.second)
					)
					return null;

				// One second is added so a schedule that matches CurrQueryTime exactly does not
				// return that same moment again.
				DateTime wDate = (CurrQueryTime.HasValue ? CurrQueryTime.Value.AddSeconds(1) : DateTime.Now.AddSeconds(-1));

				// Coarse-to-fine order matters: a coarse step that moves the date zeroes the finer
				// fields, so the finer steps then search from the start of the new unit.
				wDate = GetPatMonth(wDate);
				wDate = GetPatDayOfMonth(wDate);
				wDate = GetPatDayOfWeek(wDate);
				wDate = GetPatHour(wDate);
				wDate = GetPatMinute(wDate);
				wDate = GetPatSecond(wDate);
				return wDate;
			}
		}
		/// <summary>
		/// Example: with month pattern "3,6" and a date in month 7, no item is 7 or more, so nM
		/// wraps to 3 and the result is day 1 of month 3 of the next year at 00:00:00.
		/// </summary>
		private DateTime GetPatMonth(DateTime wTime)
		{
			DateTime wDate = wTime;
			List<int> Items = null;
			System.ServiceModel.FaultException FaultInfo = null;
			// The returned fault is not examined here; a failure before parsing finishes leaves
			// Items empty, so the field then places no constraint.
			CheckPattern(SubscriptionParam.controls.schedule.month, out Items, out FaultInfo);
			if (Items.Count == 0) return wDate;

			// FirstOrDefault yields 0 when no item is at or after the current value, and the next
			// line then wraps to the smallest item.
			int nM = Items.FirstOrDefault(item => item >= wTime.Month);
			if (nM == 0) nM = Items[0];
			if (nM != wDate.Month)
			{
				if (nM < wDate.Month)
					wDate = new DateTime(wDate.Year + 1, nM, 1, 0, 0, 0);
				else
					wDate = new DateTime(wDate.Year, nM, 1, 0, 0, 0);
			}
			return wDate;
		}

		/// <summary>
		/// Example: with pattern "10,20" on day 25 of month 4, nD wraps to 10. The date moves to
		/// day 1 of month 5, then to day 10 at 00:00:00, and the month step is run again.
		/// </summary>
		private DateTime GetPatDayOfMonth(DateTime wTime)
		{
			DateTime wDate = wTime;
			List<int> Items = null;
			System.ServiceModel.FaultException FaultInfo = null;
			CheckPattern(SubscriptionParam.controls.schedule.dayOfMonth, out Items, out FaultInfo);
			if (Items.Count == 0) return wDate;

			int nD = Items.FirstOrDefault(item => item >= wTime.Day);
			if (nD == 0) nD = Items[0];
			if (nD != wDate.Day)
			{
				wDate = new DateTime(wDate.Year, wDate.Month, 1, 0, 0, 0);
				if (nD < wTime.Day) wDate = wDate.AddMonths(1);
				// A day that the target month lacks, such as 31 in a 30-day month, pushes the date
				// one more month ahead so the DateTime constructor gets a valid day.
				if (nD > DateTime.DaysInMonth(wDate.Year, wDate.Month)) wDate = wDate.AddMonths(1);
				wDate = new DateTime(wDate.Year, wDate.Month, nD, 0, 0, 0);
				// Carrying into another month may land outside the month pattern, so the month
				// step checks the new date again.
				if (wTime.Month != wDate.Month) wDate = GetPatMonth(wDate);
			}
			return wDate;
		}

		/// <summary>
		/// Days use GetDayOfWeekNum numbering. Example: pattern "1,5" on a Saturday (6) wraps to 1,
		/// and 7 - 6 + 1 = 2 days are added, giving Monday at 00:00:00. On a Wednesday (3), the
		/// value 5 adds 5 - 3 = 2 days, giving Friday.
		/// </summary>
		private DateTime GetPatDayOfWeek(DateTime wTime)
		{
			DateTime wDate = wTime;
			List<int> Items = null;
			System.ServiceModel.FaultException FaultInfo = null;
			CheckPattern(SubscriptionParam.controls.schedule.dayOfWeek, out Items, out FaultInfo);
			if (Items.Count == 0) return wDate;

			int nD = Items.FirstOrDefault(item => item >= GetDayOfWeekNum(wTime.DayOfWeek));
			if (nD == 0) nD = Items[0];
			if (nD != GetDayOfWeekNum(wDate.DayOfWeek))
			{
				wDate = new DateTime(wDate.Year, wDate.Month, wDate.Day, 0, 0, 0);
				if (nD < GetDayOfWeekNum(wDate.DayOfWeek))
					wDate = wDate.AddDays(7 - GetDayOfWeekNum(wDate.DayOfWeek) + nD);
				if (nD > GetDayOfWeekNum(wDate.DayOfWeek))
					wDate = wDate.AddDays(nD - GetDayOfWeekNum(wDate.DayOfWeek));
			}
			// Adding days can cross into another month, so the month pattern is applied again.
			if (wTime.Month != wDate.Month) wDate = GetPatMonth(wDate);
			return wDate;
		}

		/// <summary>
		/// Example: with hour pattern "8" at 10:xx, 8 is less than 10, so the result is the next
		/// day at 08:00:00.
		/// </summary>
		private DateTime GetPatHour(DateTime wTime)
		{
			DateTime wDate = wTime;
			List<int> Items = null;
			System.ServiceModel.FaultException FaultInfo = null;
			CheckPattern(SubscriptionParam.controls.schedule.hour, out Items, out FaultInfo);
			if (Items.Count == 0) return wDate;

			int nH = Items.FirstOrDefault(item => item >= wTime.Hour);
			if (nH == 0) nH = Items[0];
			if (nH != wDate.Hour)
			{
				wDate = new DateTime(wDate.Year, wDate.Month, wDate.Day, nH, 0, 0);
				if (nH < wTime.Hour) wDate = wDate.AddDays(1);
			}
			// A day rollover can break the day-of-month or day-of-week patterns, so both of those
			// steps are run again on the new date.
			if (wTime.Day != wDate.Day)
			{
				wDate = GetPatDayOfMonth(wDate);
				wDate = GetPatDayOfWeek(wDate);
			}
			return wDate;
		}

		/// <summary>
		/// Example: with minute pattern "15,45" at 10:50, nM wraps to 15 and one hour is added,
		/// giving 11:15:00.
		/// </summary>
		private DateTime GetPatMinute(DateTime wTime)
		{
			DateTime wDate = wTime;
			List<int> Items = null;
			System.ServiceModel.FaultException FaultInfo = null;
			CheckPattern(SubscriptionParam.controls.schedule.minute, out Items, out FaultInfo);
			if (Items.Count == 0) return wDate;

			int nM = Items.FirstOrDefault(item => item >= wTime.Minute);
			if (nM == 0) nM = Items[0];
			if (nM != wDate.Minute)
			{
				wDate = new DateTime(wDate.Year, wDate.Month, wDate.Day, wDate.Hour, nM, 0);
				if (nM < wTime.Minute) wDate = wDate.AddHours(1);
			}
			// When the hour changed, the hour step checks it. If that step moves the time, the
			// minute search starts again from the new hour.
			if (wTime.Hour != wDate.Hour)
			{
				DateTime hDate = GetPatHour(wDate);
				if (hDate != wDate) wDate = GetPatMinute(hDate);
			}
			return wDate;
		}

		/// <summary>
		/// Example: with second pattern "10,40" at second 50, nS wraps to 10 and one minute is
		/// added. A minute change then triggers the minute step.
		/// </summary>
		private DateTime GetPatSecond(DateTime wTime)
		{
			DateTime wDate = wTime;
			List<int> Items = null;
			System.ServiceModel.FaultException FaultInfo = null;
			CheckPattern(SubscriptionParam.controls.schedule.second, out Items, out FaultInfo);
			if (Items.Count == 0) return wDate;

			int nS = Items.FirstOrDefault(item => item >= wTime.Second);
			if (nS == 0) nS = Items[0];
			if (nS != wDate.Second)
			{
				wDate = new DateTime(wDate.Year, wDate.Month, wDate.Day, wDate.Hour, wDate.Minute, nS);
				if (nS < wTime.Second) wDate = wDate.AddMinutes(1);
			}
			if (wTime.Minute != wDate.Minute) wDate = GetPatMinute(wDate);
			return wDate;
		}

		public string SubscriptionID
		{
			get
			{
				// Any exception during the lookup, such as a null subscription request, yields an
				// empty string instead.
				try
				{
					return _SubscriptionParam.subscriptionID;
				}
				catch
				{
					return String.Empty;
				}
			}
		}

		/// <summary>
		/// Maps DayOfWeek to Monday = 1 through Sunday = 7. The DayOfWeek enum uses Sunday = 0, and
		/// these numbers are the ones dayOfWeek pattern values are compared with.
		/// </summary>
		private static int GetDayOfWeekNum(DayOfWeek DoW)
		{
			switch (DoW)
			{
				case DayOfWeek.Monday:
					return 1;
				case DayOfWeek.Tuesday:
					return 2;
				case DayOfWeek.Wednesday:
					return 3;
				case DayOfWeek.Thursday:
					return 4;
				case DayOfWeek.Friday:
					return 5;
				case DayOfWeek.Saturday:
					return 6;
				case DayOfWeek.Sunday:
					return 7;
				default:
					return 1;
			}
		}

		/// <summary>
		/// Проверяет строку пэттерна и возвращает список значений из диапазонов
		/// </summary>
		/// <param name="PatternElement">Строка пэттерна</param>
		/// <param name="ItmVaues">Список значений из диапазонов</param>
		/// <param name="FaultInfo">Описание ошибки</param>
		public static bool CheckPattern(
			string PatternElement
			, out List<int> ItmVaues
			, out System.ServiceModel.FaultException FaultInfo
			)
		{
			bool tmpBool = false;
			FaultInfo = null;
			// Set to an empty list at the start, so a blank pattern or a failure before parsing
			// completes returns an empty list.
			ItmVaues = new List<int>();
			List<int> WrkItmVaues = new List<int>();
			string curValue = "";

			// A blank field is valid and places no restriction on its unit.
			if (String.IsNullOrWhiteSpace(PatternElement)) return true;

			// Удаляем пробелы
			PatternElement = Regex.Replace(PatternElement, @"\s+", "");

			try
			{
				List<char> Chars = PatternElement.ToCharArray().ToList();

				// Проверяем, чтоб в строке не было недопустимых символов
				tmpBool = true;
				bool RangeOpened = false;
				// Scans one character at a time. '[' opens a bracket, and a second '[' before ']'
				// is an error. ',' ends a token but is an error inside brackets. Digits and '-'
				// build the token, so "1,[3-5]" gives the tokens "1" and "3-5", that is 1, 3, 4
				// and 5.
				Chars.ForEach(
					item =>
					{
						tmpBool = VALID_PATTERN_CHARS.Contains(item);
						if (!tmpBool) throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));

						// Открываем диапазон
						tmpBool = (item == '[');
						if (RangeOpened && tmpBool) throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));
						if (tmpBool)
						{
							RangeOpened = tmpBool;
							// Inside the ForEach callback, return only skips to the next
							// character.
							return;
						}

						// Закрываем диапазон
						if (item != ']')
						{
							if (item == ',')
							{
								// Проверяем корректность диапазона и добавляем полученные значения в список
								if (RangeOpened)
								{
									throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));
								}
								else
								{
									try
									{
										// ChesckRange throws a FaultException on a malformed
										// token, and the outer catch turns it into a false result.
										WrkItmVaues.AddRange(ChesckRange(curValue));
									}
									catch (Exception innerExc)
									{
										throw innerExc;
									}
									curValue = "";
								}
							}

							if (VALID_DIGIT_CHARS.Contains(item)) curValue += item.ToString();
						}
						else
							RangeOpened = false;
					}
				);
				// Проверяем, что все диапазоны закрыты
				if (RangeOpened) throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));
				// Only ',' flushes a token, so the token after the last comma is parsed here.
				try
				{
					WrkItmVaues.AddRange(ChesckRange(curValue));
				}
				catch (Exception innerExc)
				{
					throw innerExc;
				}

				ItmVaues = WrkItmVaues;
				// Sorted ascending because the GetPat steps use FirstOrDefault to find the next
				// value and Items[0] as the wrap-around value.
				if (ItmVaues.Count > 1)
				{
					ItmVaues.Sort(
						delegate(int x, int y)
						{
							return x.CompareTo(y);
						}
					);
				}
				// Проверяем на одинаковые значения
				int prevItem = -1;
				// After sorting, duplicates sit next to each other. For example, "5,3-6" gives
				// 3,4,5,5,6 and fails. ItmVaues is already assigned at this point, so it keeps
				// those values when false is returned.
				ItmVaues.ForEach(
					item =>
					{
						if (item == prevItem) throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));
						prevItem = item;
					}
				);
			}
			catch (FaultException)
			{
				// A fault from any of the checks becomes a format fault that quotes the pattern
				// with whitespace removed.
				FaultInfo = new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason("Ошибка в формате \"" + PatternElement + "\""));
				return false;
			}
			catch (Exception exc)
			{
				// Other exceptions, such as Convert.ToInt32 overflowing on a very long digit run,
				// are reported as ImplementationException with their message.
				FaultInfo = new FaultException<ImplementationException>(new ImplementationException(), new FaultReason(exc.Message));
				return false;
			}
			return true;
		}

		/// <summary>
		/// Expands one token. A plain number becomes one value. "a-b" becomes every value from a to
		/// b inclusive and needs exactly two parts, a &lt; b and b ≤ 59. An empty token, as between
		/// two commas, becomes no values.
		/// </summary>
		private static List<int> ChesckRange(string Value2Check)
		{
			List<int> retVal = new List<int>();

			if (String.IsNullOrWhiteSpace(Value2Check)) return retVal;

			try
			{
				if (Value2Check.Contains('-'))
				{
					List<string> range = Value2Check.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries).ToList();
					// В диапазоне должно быть всего 2 значения
					if (range.Count != 2) throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));

					int num1 = Convert.ToInt32(range[0]);
					int num2 = Convert.ToInt32(range[1]);
					// Второе значение диапазона должно быть больше первого
					if (num1 >= num2) throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));
					// Значения диапазона не могут превышать наибольшее значение поля расписания
					if (num2 > MAX_SCHEDULE_VALUE) throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));

					// Example: "3-6" gives Enumerable.Range(3, 4), which is 3, 4, 5 and 6.
					Enumerable.Range(num1, num2 - num1 + 1).ToList().ForEach(
						item =>
						{
							// Значения в диапазоне не могут быть отрицательными
							if (item < 0) throw new FaultException<SubscriptionControlsException>(new SubscriptionControlsException(), new FaultReason(""));
							retVal.Add(item);
						}
					);
				}
				else
				{
					retVal.Add(Convert.ToInt32(Value2Check));
				}
			}
			catch (Exception exc)
			{
				throw exc;
			}

			return retVal;
		}

		/// <summary>
		/// Compares CheckValue with a pattern character by character. Characters other than '*',
		/// '[' and 'X' must match at the same position. 'X', or '*' as the final character, accepts
		/// the rest. A final "[a-b]" accepts the rest of CheckValue if it lies between a and b by
		/// string comparison, so "12[3-5]" accepts "124".
		/// </summary>
		private static bool CheckPatternElement(string PatternElement, string CheckValue)
		{
			if (String.IsNullOrWhiteSpace(PatternElement)) return false;
			if (String.IsNullOrWhiteSpace(CheckValue)) return false;

			char[] PE = PatternElement.ToCharArray();
			// Brackets are allowed only once and must close the pattern.
			if (PatternElement.Contains('['))
			{
				if (PE.Count(item => item == '[') > 1) return false;
				if (PE.Count(item => item == '[') != PE.Count(item => item == ']')) return false;
				if (PE[PE.Length - 1] != ']') return false;
			}

			int Index2Check = 0;

			for (int i = 0; i < PE.Length; i++)
			{
				switch (PE[i])
				{
					case '*':
						if (i != PE.Length - 1) return false;
						return true;
					case '[':
						// Takes the text after '[' and drops the final ']', so "[3-5]" gives the
						// two bounds "3" and "5".
						string Ptrn = PatternElement.Substring(i + 1);
						Ptrn = Ptrn.Substring(0, Ptrn.Length - 1);
						String[] Range = Ptrn.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries);
						if (Range.Length != 2) return false;
						if (CheckValue.Substring(Index2Check).CompareTo(Range[0]) < 0) return false;
						if (CheckValue.Substring(Index2Check).CompareTo(Range[1]) > 0) return false;
						return true;
					case 'X':
						return true;
					default:
						if (CheckValue[Index2Check] != PE[i]) return false;
						Index2Check++;
						break;
				}
			}
			return true;

		}

		public QueryResults GetQueryResults(pollRequest request)
		{
			QueryResults qResults = new QueryResults() { resultsBody = new QueryResultsBody() { Item = new EventListType() { Items = new object[0] } } };

			// A poll with no Poll content is rejected before any query runs.
			if (request.Poll == null) throw new FaultException<QueryParameterException>(new QueryParameterException(), new FaultReason("Не определены параметры запроса"));
			try
			{
				qResults = ExecuteQuery(request.Poll.queryName, request.Poll.@params);
			}
			catch (Exception exc)
			{
				throw exc;
			}
			return qResults;
		}

		private QueryResults ExecuteQuery(string queryName, QueryParam[] queryParam)
		{
			QueryResults qResults = new QueryResults() { resultsBody = new QueryResultsBody() { Item = new EventListType() { Items = new object[0] } } };

			// The name must be non-blank and listed in EPCISProcessing.QueryTypes. A listed name
			// not handled by the switch returns the empty event list built above.
			if (String.IsNullOrWhiteSpace(queryName)) throw new FaultException<QueryParameterException>(new QueryParameterException(), new FaultReason("Не определены параметры запроса"));
			if (!EPCISProcessing.QueryTypes.Contains(queryName)) throw new FaultException<QueryParameterException>(new QueryParameterException(), new FaultReason("Нет зарегистрированного запроса с названием \"" + queryName + "\""));
			switch (queryName)
			{
				case "SimpleEventQuery":
					qResults.resultsBody.Item = new EventListType() { Items = GetSimpleEventQueryData(queryParam).ToArray() };
					break;
				case "SimpleMasterDataQuery":
					qResults.resultsBody.Item = new EventListType() { Items = GetSimpleMasterDataQueryData(queryParam).ToArray() };
					break;
			}
			return qResults;
		}

		/// <summary>
		/// Returns object events followed by aggregation events.
		/// </summary>
		private List<EPCISEventType> GetSimpleEventQueryData(QueryParam[] queryParam)
		{
			List<EPCISEventType> res = new List<EPCISEventType>();

			res.AddRange(GetAllObjectEvents());
			res.AddRange(GetAllAggregationEvents());

			return res;
		}

		private List<EPCISEventType> GetSimpleMasterDataQueryData(QueryParam[] queryParam)
		{
			List<EPCISEventType> res = new List<EPCISEventType>();
			return res;
		}

		private List<EPCISEventType> GetAllObjectEvents()
		{
			List<EPCISEventType> res = new List<EPCISEventType>();
			return res;
		}

		private List<EPCISEventType> GetAllAggregationEvents()
		{
			List<EPCISEventType> res = new List<EPCISEventType>();
			return res;
		}

		private static List<string> SimpleEventQueryParameters = new List<string>() 
		{
			"eventType"
		};
	}
}
