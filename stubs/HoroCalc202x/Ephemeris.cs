// Stand-in for IXRERA.Utility, the maker's utility library: here the low-precision ephemeris (Paul Schlyter's published
// orbital elements and perturbation terms, good to a few arc-minutes for 1900-2100) behind the Calculator202x stand-in.
using System;

namespace IXRERA.Utility
{
    public static class Ephemeris
    {
        const double Rad = Math.PI / 180d;

        public static double Norm(double deg) => ((deg % 360d) + 360d) % 360d;

        /// <summary>Day number of Schlyter's elements: 0.0 at 1999-12-31 0h UT.</summary>
        public static double DayNumber(DateTime ut) => (ut - new DateTime(1999, 12, 31, 0, 0, 0, DateTimeKind.Unspecified)).TotalDays;

        public static double Obliquity(double d) => 23.4393 - 3.563E-7 * d;

        /// <summary>Greenwich mean sidereal time in hours.</summary>
        public static double Gmst(double d)
        {
            double ls = Norm(356.0470 + 0.9856002585 * d + 282.9404 + 4.70935E-5 * d);
            double ut = (d - Math.Floor(d)) * 24d;
            return Norm((ls + 180d) + ut * 15d) / 15d;
        }

        /// <summary>Tropical ascendant for a local sidereal time (hours) and latitude (degrees).</summary>
        public static double Ascendant(double lstHours, double latitude, double obliquity)
        {
            double ramc = lstHours * 15d * Rad, e = obliquity * Rad, f = latitude * Rad;
            return Norm(Math.Atan2(Math.Cos(ramc), -(Math.Sin(ramc) * Math.Cos(e) + Math.Tan(f) * Math.Sin(e))) / Rad);
        }

        /// <summary>Mean longitude of the Moon's ascending node (mean Rahu), tropical.</summary>
        public static double MeanNode(double d) => Norm(125.1228 - 0.0529538083 * d);

        // body: 0 Sun, 1 Moon, 2 Mercury, 3 Venus, 4 Mars, 5 Jupiter, 6 Saturn, 7 Uranus, 8 Neptune, 9 Pluto
        static readonly double[][] Elements =
        {
            //           N        dN            i        di         w         dw           a          e         de          M         dM
            new double[] { 0, 0, 0, 0, 282.9404, 4.70935E-5, 1, 0.016709, -1.151E-9, 356.0470, 0.9856002585 },
            new double[] { 125.1228, -0.0529538083, 5.1454, 0, 318.0634, 0.1643573223, 60.2666, 0.054900, 0, 115.3654, 13.0649929509 },
            new double[] { 48.3313, 3.24587E-5, 7.0047, 5.00E-8, 29.1241, 1.01444E-5, 0.387098, 0.205635, 5.59E-10, 168.6562, 4.0923344368 },
            new double[] { 76.6799, 2.46590E-5, 3.3946, 2.75E-8, 54.8910, 1.38374E-5, 0.723330, 0.006773, -1.302E-9, 48.0052, 1.6021302244 },
            new double[] { 49.5574, 2.11081E-5, 1.8497, -1.78E-8, 286.5016, 2.92961E-5, 1.523688, 0.093405, 2.516E-9, 18.6021, 0.5240207766 },
            new double[] { 100.4542, 2.76854E-5, 1.3030, -1.557E-7, 273.8777, 1.64505E-5, 5.20256, 0.048498, 4.469E-9, 19.8950, 0.0830853001 },
            new double[] { 113.6634, 2.38980E-5, 2.4886, -1.081E-7, 339.3939, 2.97661E-5, 9.55475, 0.055546, -9.499E-9, 316.9670, 0.0334442282 },
            new double[] { 74.0005, 1.3978E-5, 0.7733, 1.9E-8, 96.6612, 3.0565E-5, 19.18171, 0.047318, 7.45E-9, 142.5905, 0.011725806 },
            new double[] { 131.7806, 3.0173E-5, 1.7700, -2.55E-7, 272.8461, -6.027E-6, 30.05826, 0.008606, 2.15E-9, 260.2471, 0.005995147 },
        };

        static double MeanAnomaly(int body, double d) => Norm(Elements[body][9] + Elements[body][10] * d);

        /// <summary>Position in the orbit plane: ecliptic x, y, z (heliocentric; geocentric for the Sun and the Moon).</summary>
        static (double x, double y, double z) Orbit(int body, double d)
        {
            double[] k = Elements[body];
            double n = (k[0] + k[1] * d) * Rad, i = (k[2] + k[3] * d) * Rad, w = (k[4] + k[5] * d) * Rad;
            double a = k[6], e = k[7] + k[8] * d, m = MeanAnomaly(body, d) * Rad;
            double ea = m + e * Math.Sin(m) * (1 + e * Math.Cos(m));
            for (int it = 0; it < 20; it++)
                ea -= (ea - e * Math.Sin(ea) - m) / (1 - e * Math.Cos(ea));
            double xv = a * (Math.Cos(ea) - e), yv = a * Math.Sqrt(1 - e * e) * Math.Sin(ea);
            double v = Math.Atan2(yv, xv), r = Math.Sqrt(xv * xv + yv * yv);
            return (r * (Math.Cos(n) * Math.Cos(v + w) - Math.Sin(n) * Math.Sin(v + w) * Math.Cos(i)),
                    r * (Math.Sin(n) * Math.Cos(v + w) + Math.Cos(n) * Math.Sin(v + w) * Math.Cos(i)),
                    r * Math.Sin(v + w) * Math.Sin(i));
        }

        static double Sin(double deg) => Math.Sin(deg * Rad);
        static double Cos(double deg) => Math.Cos(deg * Rad);

        /// <summary>Geocentric tropical ecliptic longitude (equinox of date) of a body, in degrees.</summary>
        public static double Longitude(int body, double d)
        {
            var sun = Orbit(0, d);
            double mj = MeanAnomaly(5, d), ms = MeanAnomaly(6, d), mu = MeanAnomaly(7, d);
            if (body == 0)
                return Norm(Math.Atan2(sun.y, sun.x) / Rad);
            if (body == 1)
            {
                var moon = Orbit(1, d);
                double mm = MeanAnomaly(1, d), msun = MeanAnomaly(0, d);
                double lm = Norm(mm + Elements[1][4] + Elements[1][5] * d + Elements[1][0] + Elements[1][1] * d);
                double lsun = Norm(msun + Elements[0][4] + Elements[0][5] * d);
                double dd = lm - lsun, f = lm - (Elements[1][0] + Elements[1][1] * d);
                return Norm(Math.Atan2(moon.y, moon.x) / Rad
                    - 1.274 * Sin(mm - 2 * dd) + 0.658 * Sin(2 * dd) - 0.186 * Sin(msun) - 0.059 * Sin(2 * mm - 2 * dd)
                    - 0.057 * Sin(mm - 2 * dd + msun) + 0.053 * Sin(mm + 2 * dd) + 0.046 * Sin(2 * dd - msun)
                    + 0.041 * Sin(mm - msun) - 0.035 * Sin(dd) - 0.031 * Sin(mm + msun) - 0.015 * Sin(2 * f - 2 * dd)
                    + 0.011 * Sin(mm - 4 * dd));
            }
            double xh, yh;
            if (body == 9)
            {
                double s = 50.03 + 0.033459652 * d, p = 238.95 + 0.003968789 * d;
                double lon = 238.9508 + 0.00400703 * d - 19.799 * Sin(p) + 19.848 * Cos(p) + 0.897 * Sin(2 * p) - 4.956 * Cos(2 * p)
                    + 0.610 * Sin(3 * p) + 1.211 * Cos(3 * p) - 0.341 * Sin(4 * p) - 0.190 * Cos(4 * p) + 0.128 * Sin(5 * p)
                    - 0.034 * Cos(5 * p) - 0.038 * Sin(6 * p) + 0.031 * Cos(6 * p) + 0.020 * Sin(s - p) - 0.010 * Cos(s - p);
                double lat = -3.9082 - 5.453 * Sin(p) - 14.975 * Cos(p) + 3.527 * Sin(2 * p) + 1.673 * Cos(2 * p)
                    - 1.051 * Sin(3 * p) + 0.328 * Cos(3 * p) + 0.179 * Sin(4 * p) - 0.292 * Cos(4 * p) + 0.019 * Sin(5 * p)
                    + 0.100 * Cos(5 * p) - 0.031 * Sin(6 * p) - 0.026 * Cos(6 * p) + 0.011 * Cos(s - p);
                double r = 40.72 + 6.68 * Sin(p) + 6.90 * Cos(p) - 1.18 * Sin(2 * p) - 0.03 * Cos(2 * p) + 0.15 * Sin(3 * p) - 0.14 * Cos(3 * p);
                xh = r * Cos(lon) * Cos(lat);
                yh = r * Sin(lon) * Cos(lat);
            }
            else
            {
                var h = Orbit(body, d);
                double lon = Math.Atan2(h.y, h.x) / Rad, r = Math.Sqrt(h.x * h.x + h.y * h.y);
                if (body == 5)
                    lon += -0.332 * Sin(2 * mj - 5 * ms - 67.6) - 0.056 * Sin(2 * mj - 2 * ms + 21) + 0.042 * Sin(3 * mj - 5 * ms + 21)
                        - 0.036 * Sin(mj - 2 * ms) + 0.022 * Cos(mj - ms) + 0.023 * Sin(2 * mj - 3 * ms + 52) - 0.016 * Sin(mj - 5 * ms - 69);
                else if (body == 6)
                    lon += 0.812 * Sin(2 * mj - 5 * ms - 67.6) - 0.229 * Cos(2 * mj - 4 * ms - 2) + 0.119 * Sin(mj - 2 * ms - 3)
                        + 0.046 * Sin(2 * mj - 6 * ms - 69) + 0.014 * Sin(mj - 3 * ms + 32);
                else if (body == 7)
                    lon += 0.040 * Sin(ms - 2 * mu + 6) + 0.035 * Sin(ms - 3 * mu + 33) - 0.015 * Sin(mj - mu + 20);
                xh = r * Cos(lon);
                yh = r * Sin(lon);
            }
            return Norm(Math.Atan2(yh + sun.y, xh + sun.x) / Rad);
        }
    }
}
