/*
 * Numbers three regional chart drawing styles from 1; 0 is unassigned.
 */
namespace GemstoneExplorer.Models
{
    public enum KundaliRegionStyle
    {
        NorthIndian = 1,
        SouthIndian = 2,
        EastIndian = 3
    }
}
