/*
 * Models a product serial number as plain integer fields: an Id, a product code, an installation
 * type, a computer count, a day-count time limit, and six chained check digits.
 * ComputePruefziffern fills the check digits from the other fields. CheckPruefziffern recomputes
 * them and compares the result with the stored values. TimeLimitInteger holds one of three kinds
 * of value: a random number below a threshold (no limit), one reserved value (demo version), or
 * the days since 2000-01-01 (expiry date). The TimeLimit and IsVorführversion setters translate
 * dates and flags into that encoding, so call ComputePruefziffern after changing any field.
 */
using System;
using GallaRen;
using LorroMex.Helper;

namespace LorroMex.SerNum
{
    public class FmSerNum
    {
        /// <summary>
        /// Shared by every instance; it supplies the random no-limit values and the random data in
        /// CreateRandom.
        /// </summary>
        private static readonly Random rnd = new Random();
        private readonly DateTime timeLimitBaseDate = new DateTime(2000, 1, 1);
        private readonly DateTime firstDateWithTimeLimit = new DateTime(2015, 1, 1);

        /// <summary>
        /// The demo marker is the day after the last no-limit value. With the base dates this gives
        /// 5478 + 1 = 5479, which is 2015-01-01 counted from the base date.
        /// </summary>
        private int TimeLimitIntegerVorführversion => maxDaysWithoutTimeLimit + 1;

        private int maxDaysWithoutTimeLimit
        {
            get
            {
                // The gap from 2000-01-01 to 2015-01-01 is 5479 days, so this is 5478. Any value
                // at or below it is treated as carrying no time limit.
                return (int)(firstDateWithTimeLimit - timeLimitBaseDate).TotalDays - 1;
            }
        }

        public System.DateTime TimeLimit
        {
            get
            {
                // Unlimited and demo serials do not hold a real date in TimeLimitInteger, so fixed
                // marker dates from LorroMexLicense are returned for them.
                if (!HasTimeLimit && !IsVorführversion)
                {
                    return LorroMexLicense.DateToSetNoTimeLimit;
                }
                if (IsVorführversion)
                {
                    return LorroMexLicense.DateVorführversion;
                }
                // For example, TimeLimitInteger 5904 gives 2000-01-01 plus 5904 days, which is
                // 2016-03-01.
                return this.timeLimitBaseDate.AddDays(TimeLimitInteger);
            }
            set
            {
                // The value is cut to midnight so the day count below has no fractional part to
                // truncate.
                value = GetDate(value);
                if (value == LorroMexLicense.DateVorführversion)
                {
                    this.TimeLimitInteger = this.TimeLimitIntegerVorführversion;
                    return;
                }
                // Dates at or after the license check threshold mean "no limit". They are stored
                // as a random value below the threshold rather than as a date.
                if (value >= LorroMexLicense.DateToCheckTimeLimit)
                {
                    this.ResetTimeLimit();
                    return;
                }
                // A date before 2015-01-01 produces a count of 5478 or less, so HasTimeLimit would
                // then read false.
                this.TimeLimitInteger = (int)(value - this.timeLimitBaseDate).TotalDays;
            }
        }

        public bool HasTimeLimit
        {
            get
            {
                // Values above the no-limit range are expiry dates, but the demo marker 5479 is
                // excluded because it shares that range.
                return TimeLimitInteger >= maxDaysWithoutTimeLimit && TimeLimitInteger != TimeLimitIntegerVorführversion;
            }
        }

        public bool IsVorführversion
        {
            get
            {
                return TimeLimitInteger == TimeLimitIntegerVorführversion;
            }
            set
            {
                if (value)
                {
                    this.TimeLimitInteger = this.TimeLimitIntegerVorführversion;
                    return;
                }
                // Clearing the flag only resets the value when the serial is currently a demo, so
                // an existing expiry date is kept.
                if (IsVorführversion)
                {
                    this.ResetTimeLimit();
                }
            }
        }
        public bool IsTimeLimitOver
        {
            get
            {
                // A serial whose limit is today already counts as over here.
                return this.HasTimeLimit && this.TimeLimit <= System.DateTime.Today;
            }
        }
        public string Description
        {
            get
            {
                return this.ToString();
            }
        }
        public string ShortProductString
        {
            get
            {
                return EFmProduct.GetShortString(Product);
            }
        }
        public string LongProductString
        {
            get
            {
                string ret = EFmProduct.GetLongString(Product);
                if (IsServer)
                {
                    ret += " " + ServerFlag;
                }
                return ret;
            }
        }
        public string LicenseAndTimeLimitDescription
        {
            get
            {
                string ret = string.Empty;
                string vv = this.IsVorführversion ? "Vorführversion (1 Anwender) " : "";
                if (false == this.IsServer)
                {
                    // Client installations describe their computer count, prefixed by the demo
                    // text when it applies. Server installations below describe client licenses in
                    // singular or plural form instead.
                    ret = ret.Append(", ", string.Format("{0}für {1} Computer", vv, this.NumComputer));
                }
                else
                {
                    string mehrzahl = FmEinzahlMehrzahl.Get(this.NumComputer, "Client-Lizenz", "Client-Lizenzen");
                    ret = ret.Append(",", string.Format("mit {0} {1}", this.NumComputer, mehrzahl));
                }
                if (this.HasTimeLimit)
                {
                    ret = ret.Append("\r\n", "gültig bis zum " + this.TimeLimit.ToShortDateString());
                }
                return ret;
            }
        }
        public string ShortStringWithHomeProFlag => EFmProduct.GetShortStringWithHomeProFlag(this.Product);

        public string ShortStringWithServerFlag
        {
            get
            {
                string ret = EFmProduct.GetShortStringWithHomeProFlag(this.Product);
                if (this.IsServer)
                {
                    if (this.IsHomeVersion)
                        throw new Exception("Die Home-Version kann nicht als Client/Server ausgeliefert werden");
                    ret += " " + this.ServerFlag;
                }
                return ret;
            }
        }
        public string ServerFlag
        {
            get
            {
                if (!this.IsServer)
                {
                    return string.Empty;
                }
                return EFmInstallationType.GetString(this.InstallationType);
            }
        }
        public bool IsProVersion { get { return EFmProduct.IsProVersion(this.Product); } }
        public bool IsHomeVersion { get { return EFmProduct.IsHomeVersion(this.Product); } }
        /// <summary>
        /// Installation type 2 is the client/server case throughout these files. Type 1 is the
        /// standard case.
        /// </summary>
        public bool IsServer { get { return 2 == this.InstallationType; } }
        /// <summary>
        /// The field order here mirrors the order the check digits are chained in. Each PruefZiffer
        /// depends on the fields before it.
        /// </summary>
        public int Id;
        public int PruefZiffer1;
        public int PruefZiffer2;
        public int PruefZiffer3;
        public int Product;
        public int PruefZiffer4;
        public int InstallationType;
        public int PruefZiffer5;
        public int NumComputer;
        public int PruefZiffer6;
        public int TimeLimitInteger;
        private const string HOME = "HOME";
        private const string PRO = "PRO";
        /// <summary>
        /// Modulus for check digits 1 to 5, so each lies in 0 to 29. CreateRandom also uses it as
        /// the exclusive upper bound of random days.
        /// </summary>
        private const int MaxZiffer = 30;

        public static FmSerNum CreateRandom(bool hasTimeLimit = false, bool isVorführversion = false)
        {
            // Both options write TimeLimitInteger, so they cannot be combined.
            if (isVorführversion && hasTimeLimit)
                throw new ArgumentException("TimeLimit und Vorführversion könne nicht gleichzeitig gesetzt werden");

            FmSerNum serNum = new FmSerNum
            {
                Id = 20000000,
                InstallationType = 1,
                Product = EFmProduct.GetRandom(),
                NumComputer = rnd.Next(1, 4)
            };
            if (hasTimeLimit)
                serNum.TimeLimit = DateTime.Now.Date.AddDays(rnd.Next(10, SerNum.FmSerNum.MaxZiffer));
            if (isVorführversion)
                serNum.IsVorführversion = true;
            // Check digits are computed last, after every field they depend on has been set.
            serNum.ComputePruefziffern();
            return serNum;
        }

        public void SetValidProductForSerNumTest(bool home)
        {
            if (AppConfig.AppKuerzel == "FM3")
            {
                if (home)
                    this.Product = 3;
                else
                    this.Product = 4;
            }
            else if (AppConfig.AppKuerzel == "FM4")
            {
                if (home)
                    this.Product = 5;
                else
                    this.Product = 6;
            }
            else
                this.Product = 2;
            // The check digits include Product, so they must be recomputed after it changes.
            ComputePruefziffern();
        }

        public static string CreateRandomString(bool hasTimeLimit = false, bool isVorführversion = false)
        {
            return FmSerNumConverter.ObjectToString(FmSerNum.CreateRandom(hasTimeLimit, isVorführversion));
        }
        public FmSerNum()
        {
        }
        public bool CheckPruefziffern()
        {
            // Each computed digit reads the stored earlier digits. A mismatch anywhere in the
            // chain therefore fails the check.
            return this.ComputeCheckNum1() == this.PruefZiffer1
                && this.ComputeCheckNum2() == this.PruefZiffer2
                && this.ComputeCheckNum3() == this.PruefZiffer3
                && this.ComputeCheckNum4() == this.PruefZiffer4
                && this.ComputeCheckNum5() == this.PruefZiffer5
                && this.ComputeCheckNum6() == this.PruefZiffer6;
        }
        public void ComputePruefziffern()
        {
            // Unlimited serials get a fresh random TimeLimitInteger before digit 3 is computed
            // over it. As a result, two calls on the same unlimited serial yield different serial
            // strings.
            SetRandomForNonTimeLimit();

            // Each digit must be stored before the next is computed, because ComputeCheckNumN
            // reads the PruefZiffer fields rather than local values.
            PruefZiffer1 = ComputeCheckNum1();
            PruefZiffer2 = ComputeCheckNum2();
            PruefZiffer3 = ComputeCheckNum3();
            PruefZiffer4 = ComputeCheckNum4();
            PruefZiffer5 = ComputeCheckNum5();
            PruefZiffer6 = ComputeCheckNum6();
        }
        public bool Compare(FmSerNum serNum)
        {
            return this.Id == serNum.Id
                && this.PruefZiffer1 == serNum.PruefZiffer1
                && this.PruefZiffer2 == serNum.PruefZiffer2
                && this.TimeLimitInteger == serNum.TimeLimitInteger
                && this.PruefZiffer3 == serNum.PruefZiffer3
                && this.Product == serNum.Product
                && this.PruefZiffer4 == serNum.PruefZiffer4
                && this.InstallationType == serNum.InstallationType
                && this.PruefZiffer5 == serNum.PruefZiffer5
                && this.NumComputer == serNum.NumComputer
                && this.PruefZiffer6 == serNum.PruefZiffer6;
        }
        public override string ToString()
        {
            return this.LongProductString.Append(", ", this.LicenseAndTimeLimitDescription);
        }

        private void SetRandomForNonTimeLimit()
        {
            if (this.TimeLimitInteger <= maxDaysWithoutTimeLimit)
            {
                // Random.Next(5478) returns 0 to 5477, which stays inside the no-limit range.
                this.TimeLimitInteger = rnd.Next(maxDaysWithoutTimeLimit);
            }
        }
        private void ResetTimeLimit()
        {
            // Zeroing first guarantees the randomizing condition below holds, whatever value was
            // there before.
            this.TimeLimitInteger = 0;
            this.SetRandomForNonTimeLimit();
        }

        private int ComputeCheckNum1()
        {
            // This equals 6 × Id mod 30. For Id 20000000 it gives 120000000 mod 30 = 0.
            return (this.Id + 2 * this.Id + 3 * this.Id) % MaxZiffer;
        }
        private int ComputeCheckNum2()
        {
            return (this.PruefZiffer1 * 7 + this.Id * 3) % MaxZiffer;
        }
        private int ComputeCheckNum3()
        {
            // This is the only check digit that covers TimeLimitInteger, so changing the limit or
            // demo state invalidates digit 3 and all digits after it.
            return (this.PruefZiffer1 * 7 + this.PruefZiffer2 * 3 + this.TimeLimitInteger * 5) % MaxZiffer;
        }
        private int ComputeCheckNum4()
        {
            return (this.PruefZiffer1 * 2 + this.PruefZiffer2 * 4 + this.PruefZiffer3 * 15 + this.Product * 27) % MaxZiffer;
        }
        private int ComputeCheckNum5()
        {
            return (this.PruefZiffer1 + this.PruefZiffer2 + this.PruefZiffer3 + this.PruefZiffer4 * 13 + this.InstallationType * 81) % MaxZiffer;
        }
        private int ComputeCheckNum6()
        {
            // Digit 6 uses modulus 900 instead of MaxZiffer, so it ranges from 0 to 899.
            return (this.PruefZiffer1 * 12 + this.PruefZiffer2 * 13 + this.PruefZiffer3 * 14 + this.PruefZiffer4 * 15 + this.PruefZiffer5 * 16 + this.NumComputer * 47) % 900;
        }

        private static DateTime GetDate(DateTime date)
        {
            return date.Date;
        }
    }
}
