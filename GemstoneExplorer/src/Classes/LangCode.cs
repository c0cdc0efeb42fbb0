/*
 * Numbers four language codes from 1, so the default 0 matches none.
 */
namespace GemstoneExplorer.Classes
{
    public enum LangCode
    {
        en = 1,
        hi = 2,
        kn = 3,
        te = 4 
    };

}
