// Stand-in for Calculator202x, the maker's planet calculator: birth data to sidereal longitudes (ephemeris in IXRERA.Utility).
using System;
using IXRERA.Utility;
using static HoroCalc202x.CalcManager;

namespace Calculator202x
{
    public class Calculator
    {
        public enum LatitudeNorthSouth { North, South }
        public enum LongitudeEastWest { East, West }
        public enum Gender { Male, Female }
        public enum RahuMeanTrue { MeanRahuKetu }

        public class Calculation
        {
            public class BirthDetailsStru
            {
                public int Day, Month, Year, Hours, Minutes, Seconds, LatDeg, LatMT, LongDeg, LongMT;
                public double GMTDiff;
                public LatitudeNorthSouth LatNS;
                public LongitudeEastWest LongEW;
                public Gender Gender;

                public DateTime GetBirthDate() => new DateTime(Year, Month, Day, Hours, Minutes, Seconds);

                public string Latitude => $"{LatDeg}° {LatMT}' {(LatNS == LatitudeNorthSouth.North ? "N" : "S")}";
                public string Longitude => $"{LongDeg}° {LongMT}' {(LongEW == LongitudeEastWest.East ? "E" : "W")}";

                internal double LatitudeDegrees => (LatDeg + LatMT / 60d) * (LatNS == LatitudeNorthSouth.North ? 1 : -1);
                internal double LongitudeDegrees => (LongDeg + LongMT / 60d) * (LongEW == LongitudeEastWest.East ? 1 : -1);
                internal DateTime UniversalTime => GetBirthDate().AddHours(-GMTDiff);
            }

            readonly double[] positions = new double[13];
            readonly bool[] retrograde = new bool[13];

            public Calculation(BirthDetailsStru birthDetails, RahuMeanTrue rahuMeanTrue, AyanamshName ayanamshName)
            {
                BirthData = birthDetails;
                AyanType = ayanamshName;
            }

            internal BirthDetailsStru BirthData { get; }
            public AyanamshName AyanType { get; }
            internal double DayNumber { get; private set; }
            internal double Obliquity { get; private set; }
            /// <summary>Local sidereal time in hours.</summary>
            internal double LocalSiderealTime { get; private set; }

            /// <summary>Ayanamsa of the Krishnamurti (KP) new system: 23°45.6' at 2000.0, moving with the general precession.</summary>
            internal double Ayanamsa => 23.76 + 50.29 / 3600d * DayNumber / 365.25;

            public void Calculate()
            {
                DayNumber = Ephemeris.DayNumber(BirthData.UniversalTime);
                Obliquity = Ephemeris.Obliquity(DayNumber);
                LocalSiderealTime = Ephemeris.Norm((Ephemeris.Gmst(DayNumber) + BirthData.LongitudeDegrees / 15d) * 15d) / 15d;
                for (int p = 0; p <= 12; p++)
                {
                    positions[p] = Ephemeris.Norm(Tropical((PlanetEnu)p, DayNumber) - Ayanamsa);
                    double motion = Tropical((PlanetEnu)p, DayNumber + 0.5) - Tropical((PlanetEnu)p, DayNumber - 0.5);
                    retrograde[p] = Ephemeris.Norm(motion + 180d) - 180d < 0;
                }
            }

            double Tropical(PlanetEnu planet, double d)
            {
                switch (planet)
                {
                    case PlanetEnu.Lagna: return Ephemeris.Ascendant(LocalSiderealTime, BirthData.LatitudeDegrees, Obliquity);
                    case PlanetEnu.Sun: return Ephemeris.Longitude(0, d);
                    case PlanetEnu.Moon: return Ephemeris.Longitude(1, d);
                    case PlanetEnu.Rahu: return Ephemeris.MeanNode(d);
                    case PlanetEnu.Ketu: return Ephemeris.Norm(Ephemeris.MeanNode(d) + 180d);
                    case PlanetEnu.URANUS: return Ephemeris.Longitude(7, d);
                    case PlanetEnu.NEPTUNE: return Ephemeris.Longitude(8, d);
                    case PlanetEnu.PLUTO: return Ephemeris.Longitude(9, d);
                    default: return Ephemeris.Longitude((int)planet, d); // Mercury 2 ... Saturn 6 share the ephemeris numbers
                }
            }

            /// <summary>Sidereal longitude, 0-360 degrees.</summary>
            public double GetPlanetPos(PlanetEnu planet) => positions[(int)planet];

            internal bool IsRetrograde(PlanetEnu planet) => retrograde[(int)planet];
        }
    }

    public class GeneralMethods
    {
    }
}
