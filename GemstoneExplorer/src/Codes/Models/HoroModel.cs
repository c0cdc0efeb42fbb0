/*
 * Numbers two chart modes from 1, so the default 0 matches neither.
 */
namespace GemstoneExplorer.Models
{
    public enum HoroMode
    {
        Horoscope = 1,
        Varshaphala = 2
    }
}
