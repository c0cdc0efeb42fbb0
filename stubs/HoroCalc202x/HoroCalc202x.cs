// Stand-in for HoroCalc202x, the maker's horoscope library: the Vedic factors read from a calculated chart, and the gemstones.
using System;
using Calculator202x;
using static Calculator202x.Calculator;

namespace HoroCalc202x
{
    public static class CalcManager
    {
        // Aliases share a value. Declared in value order, the name that Enum.ToString() finds for each value
        // (the runtime's binary search over the declaration order) is the plain English one: Lagna, Sun, ... Ketu.
        public enum PlanetEnu
        {
            Ascendant = 0, ASC = 0, Asc = 0, PLANET_LAGNA = 0, Lagna = 0,
            SUN = 1, Sun = 1,
            MERCURY = 2, Mer = 2, Mercury = 2,
            VENUS = 3, Venus = 3, Ven = 3,
            MARS = 4, Mars = 4, Mar = 4,
            JUPITER = 5, Jupiter = 5, Jup = 5,
            SATURN = 6, Saturn = 6, Sat = 6,
            Moon = 7, MOON = 7,
            RAH = 8, Rahu = 8, MeanRahu = 8, Rah = 8,
            KET = 9, MeanKetu = 9, Ketu = 9, Ket = 9,
            URANUS = 10, Ura = 10, Indra = 10,
            NEPTUNE = 11, Nep = 11, Varun = 11,
            PLUTO = 12, Plu = 12, Rudra = 12,
        }

        public enum House
        {
            One = 1, Two, Three, Four, Five, Six, Seven, Eight, Nine, Ten, Eleven, Twelve,
            FIRST = 1, SECOND, THIRD, FOURTH, FIFTH, SIXTH, SEVENTH, EIGHTH, NINTH, TENTH, ELEVENTH, TWELFTH,
        }

        public enum Sign { Aries = 1, Taurus, Gemini, Cancer, Leo, Virgo, Libra, Scorpio, Sagittarius, Capricorn, Aquarius, Pisces }

        public enum DirRetro { DIR_DIRECT, DIR_RETRO }

        public enum PlanetPlacementState { PLANET_NORMAL, PLANET_EXALTED, PLANET_DEBILITATED, PLANET_OWN_SIGN }

        public enum CalculationMode { Vedic, Western, GemVersionI }

        public enum AyanamshName { KpNewSystemCelestial = 1 }

        public enum Vasya { Chatushpada = 1, Manava, Jalachara, Vanachara, Keeta }

        public class BasicAstroFactors
        {
            // lord of each sign, Aries first
            static readonly PlanetEnu[] SignLords = { PlanetEnu.Mars, PlanetEnu.Venus, PlanetEnu.Mercury, PlanetEnu.Moon, PlanetEnu.Sun, PlanetEnu.Mercury,
                PlanetEnu.Venus, PlanetEnu.Mars, PlanetEnu.Jupiter, PlanetEnu.Saturn, PlanetEnu.Saturn, PlanetEnu.Jupiter };
            // Vimshottari lords, Ashwini first, repeating every nine nakshatras
            static readonly PlanetEnu[] NakshatraLords = { PlanetEnu.Ketu, PlanetEnu.Venus, PlanetEnu.Sun, PlanetEnu.Moon, PlanetEnu.Mars,
                PlanetEnu.Rahu, PlanetEnu.Jupiter, PlanetEnu.Saturn, PlanetEnu.Mercury };
            // Yoni of each nakshatra: 1 Horse, 2 Elephant, 3 Sheep, 4 Serpent, 5 Dog, 6 Cat, 7 Rat, 8 Cow, 9 Buffalo, 10 Tiger, 11 Deer, 12 Monkey, 13 Mongoose, 14 Lion
            static readonly int[] Yonis = { 1, 2, 3, 4, 4, 5, 6, 3, 6, 7, 7, 8, 9, 10, 9, 10, 11, 11, 5, 12, 13, 12, 14, 1, 14, 8, 2 };
            // exaltation sign of Sun ... Saturn (PlanetEnu 1..6 then Moon 7)
            static readonly Sign[] Exaltation = { 0, Sign.Aries, Sign.Virgo, Sign.Pisces, Sign.Capricorn, Sign.Cancer, Sign.Libra, Sign.Taurus };

            public BasicAstroFactors(Calculator.Calculation calculation)
            {
                CalcBase = calculation;
            }

            public Calculator.Calculation CalcBase { get; }

            static int SignOf(double longitude) => (int)(longitude / 30d) % 12 + 1;
            static int NakshatraOf(double longitude) => (int)(longitude * 3d / 40d) % 27 + 1;
            double Moon => CalcBase.GetPlanetPos(PlanetEnu.Moon);
            double Sun => CalcBase.GetPlanetPos(PlanetEnu.Sun);

            public Sign LagnaNum => GetPlanetSign(PlanetEnu.Lagna);
            public Sign Sign => GetPlanetSign(PlanetEnu.Moon);
            public Sign GetPlanetSign(PlanetEnu planet) => (Sign)SignOf(CalcBase.GetPlanetPos(planet));
            public PlanetEnu GetSignLord(Sign sign) => SignLords[(int)sign - 1];

            /// <summary>The Moon's nakshatra, 1 (Ashwini) to 27 (Revati).</summary>
            public int Nakshatra => NakshatraOf(Moon);
            public int GetPlanetNakshatra(PlanetEnu planet) => NakshatraOf(CalcBase.GetPlanetPos(planet));
            public PlanetEnu GetNakshatraLord(int nakshatra) => NakshatraLords[(nakshatra - 1) % 9];
            public int GetNakshatraPad(double longitude) => (int)(longitude * 3d / 10d) % 4 + 1;
            public int NakshatraPada => GetNakshatraPad(Moon);

            /// <summary>1 Adi, 2 Madhya, 3 Antya: the pattern 1 2 3 3 2 1 runs through the nakshatras.</summary>
            public int GetNadi(int nakshatra) => new[] { 1, 2, 3, 3, 2, 1 }[(nakshatra - 1) % 6];
            /// <summary>Quarter (1-4) of the Moon's nakshatra, the pada that the nadi is read for.</summary>
            public int NadiPada => NakshatraPada;

            /// <summary>1-15 Shukla paksha, 16-30 Krishna paksha.</summary>
            public int TithiNum => (int)(Functions.Expunger(Moon - Sun, 360d) / 12d) + 1;
            /// <summary>1-27, Vishkambha first.</summary>
            public int Yoga => (int)(Functions.Expunger(Moon + Sun, 360d) * 3d / 40d) % 27 + 1;

            /// <summary>1 Bava ... 7 Vishti (the seven movable karanas), 8 Shakuni, 9 Chatushpada, 10 Naga, 11 Kimstughna.</summary>
            public int Karan
            {
                get
                {
                    int half = (int)(Functions.Expunger(Moon - Sun, 360d) / 6d) + 1; // 1-60
                    if (half == 1) return 11;
                    if (half >= 58) return half - 50;
                    return (half - 2) % 7 + 1;
                }
            }

            /// <summary>1 Gold, 2 Silver, 3 Copper, 4 Iron, by the Moon's house from the lagna.</summary>
            public int Paya => new[] { 1, 2, 3, 4, 2, 1, 3, 4, 2, 3, 1, 4 }[(int)GetPlanetHouse(PlanetEnu.Moon) - 1];

            /// <summary>1 Brahmin, 2 Kshatriya, 3 Vaishya, 4 Shudra, by the Moon sign.</summary>
            public int GetVarna(CalculationMode mode) => new[] { 2, 3, 4, 1 }[((int)Sign - 1) % 4];

            /// <summary>1 Fire, 2 Earth, 3 Air, 4 Water, by the Moon sign.</summary>
            public int Tatwa => ((int)Sign - 1) % 4 + 1;

            public Vasya Vasya
            {
                get
                {
                    bool firstHalf = Functions.Expunger(Moon, 30d) < 15d;
                    switch (Sign)
                    {
                        case Sign.Aries: case Sign.Taurus: return Vasya.Chatushpada;
                        case Sign.Leo: return Vasya.Vanachara;
                        case Sign.Scorpio: return Vasya.Keeta;
                        case Sign.Cancer: case Sign.Pisces: return Vasya.Jalachara;
                        case Sign.Sagittarius: return firstHalf ? Vasya.Manava : Vasya.Chatushpada;
                        case Sign.Capricorn: return firstHalf ? Vasya.Chatushpada : Vasya.Jalachara;
                        default: return Vasya.Manava;
                    }
                }
            }

            public string ConvertVasyaToText(Vasya vasya) => vasya.ToString();

            public int Yoni => Yonis[Nakshatra - 1];

            /// <summary>Pancha pakshi bird: 1 Vulture, 2 Owl, 3 Crow, 4 Cock, 5 Peacock.</summary>
            public int Vihaga => Nakshatra <= 5 ? 1 : Nakshatra <= 11 ? 2 : Nakshatra <= 16 ? 3 : Nakshatra <= 21 ? 4 : 5;

            /// <summary>Syllable of the Moon's nakshatra pada, 1-108.</summary>
            public int FirstLetter => (Nakshatra - 1) * 4 + NakshatraPada;

            /// <summary>Decanate (1-3) of the lagna within its sign.</summary>
            public int Decanate => (int)(Functions.Expunger(CalcBase.GetPlanetPos(PlanetEnu.Lagna), 30d) / 10d) + 1;

            /// <summary>Local sidereal time, hours.</summary>
            public double SidrealTime => CalcBase.LocalSiderealTime;
            public double Obliq => CalcBase.Obliquity;

            /// <summary>Local mean time minus the zone time, hours.</summary>
            public double GetLTCorrection() => CalcBase.BirthData.LongitudeDegrees / 15d - CalcBase.BirthData.GMTDiff;
            public DateTime GetLocalMeanTime() => CalcBase.BirthData.GetBirthDate().AddHours(GetLTCorrection());

            /// <summary>Houses counted from the lagna's sign (whole signs).</summary>
            public House GetPlanetHouse(PlanetEnu planet) => (House)(((int)GetPlanetSign(planet) - (int)LagnaNum + 12) % 12 + 1);

            public DirRetro GetPlanetDirection(PlanetEnu planet) => CalcBase.IsRetrograde(planet) ? DirRetro.DIR_RETRO : DirRetro.DIR_DIRECT;

            /// <summary>0 none, 1 Sun (father), 2 Mercury (relatives), 3 Venus (spouse), 4 Mars (siblings), 5 Jupiter (children), 6 Saturn (longevity), 7 Moon (mother).</summary>
            public int GetPlanetSthiraKaraka(PlanetEnu planet) => planet >= PlanetEnu.Sun && planet <= PlanetEnu.Moon ? (int)planet : 0;

            public PlanetPlacementState GetPlanetPlacementState(PlanetEnu planet)
            {
                if (planet < PlanetEnu.Sun || planet > PlanetEnu.Moon)
                    return PlanetPlacementState.PLANET_NORMAL;
                Sign sign = GetPlanetSign(planet);
                if (sign == Exaltation[(int)planet])
                    return PlanetPlacementState.PLANET_EXALTED;
                if ((int)sign == ((int)Exaltation[(int)planet] + 5) % 12 + 1)
                    return PlanetPlacementState.PLANET_DEBILITATED;
                if (GetSignLord(sign) == planet)
                    return PlanetPlacementState.PLANET_OWN_SIGN;
                return PlanetPlacementState.PLANET_NORMAL;
            }

            /// <summary>Degrees, minutes and seconds: 12°34'56".</summary>
            public static string GetDegreesText(double degrees)
            {
                int seconds = (int)Math.Round(degrees * 3600d);
                return $"{seconds / 3600:00}°{seconds / 60 % 60:00}'{seconds % 60:00}\"";
            }
        }
    }

    public static class Functions
    {
        /// <summary>Hours (or degrees) as hh:mm:ss, with a minus sign where negative.</summary>
        public static string DecToDeg(double value)
        {
            int seconds = (int)Math.Round(Math.Abs(value) * 3600d);
            return $"{(value < 0 ? "-" : "")}{seconds / 3600:00}:{seconds / 60 % 60:00}:{seconds % 60:00}";
        }

        public static double Expunger(double value, double modulus) => ((value % modulus) + modulus) % modulus;
    }

    public class Person
    {
        public class PersonDetails
        {
            public string Name, Place, Country;
            public double TimeCorrection;
        }

        public Person(PersonDetails personDetails, Calculator.Calculation.BirthDetailsStru birthDetails)
        {
            PersonalData = personDetails;
            BirthData = birthDetails;
        }

        public PersonDetails PersonalData { get; }
        public Calculator.Calculation.BirthDetailsStru BirthData { get; }
    }

    public class Gemstone
    {
        /// <summary>The gem of each planet: Ruby, Pearl, Red Coral, Emerald, Yellow Sapphire, Diamond, Blue Sapphire, Hessonite, Cat's Eye.</summary>
        public enum Gem { Sun, Moon, Mars, Mercury, Jupiter, Venus, Saturn, Rahu, Ketu }

        /// <summary>Life areas; Body/Health and Family/FammlyWelfare are the same areas under the names each page keys its text by.</summary>
        public enum Mode { Luck, Mind, Body, Health, Family, FammlyWelfare, Income, Child }

        // by CalcManager.PlanetEnu: Sun 1, Mercury 2, Venus 3, Mars 4, Jupiter 5, Saturn 6, Moon 7
        static readonly Gem[] GemOfPlanet = { 0, Gem.Sun, Gem.Mercury, Gem.Venus, Gem.Mars, Gem.Jupiter, Gem.Saturn, Gem.Moon };
        readonly CalcManager.BasicAstroFactors astroFactors;

        public Gemstone(CalcManager.BasicAstroFactors basicAstroFactors, Person person, CalcManager.CalculationMode calculationMode)
        {
            astroFactors = basicAstroFactors;
        }

        /// <summary>The gem of the lord of the house that rules the life area, counted from the lagna.</summary>
        public Gem GetGemstone(Mode mode, bool fromLagna)
        {
            int house;
            switch (mode)
            {
                case Mode.Luck: house = 9; break;
                case Mode.Mind: house = 4; break;
                case Mode.Family: case Mode.FammlyWelfare: house = 2; break;
                case Mode.Income: house = 11; break;
                case Mode.Child: house = 5; break;
                default: house = 1; break;
            }
            var sign = (CalcManager.Sign)(((int)astroFactors.LagnaNum + house - 2) % 12 + 1);
            return GemOfPlanet[(int)astroFactors.GetSignLord(sign)];
        }
    }
}
