# aapt's R.java as the C# Resource class (Xamarin.Android's Resource.Designer form: nested classes capitalised, layouts by their file names' case)
/^\/\*/,/\*\//d
/^package /d
s/^public final class R \{/namespace GemstoneExplorer.Droid {\npublic partial class Resource {/
/class layout \{/,/\}/ s/int ([a-z])/int \U\1/
s/public static final class ([a-z])(\w*) \{/public partial class \U\1\E\2 {/
s/public static final int (\w+)=(0x[0-9a-f]+);/public const int \1 = \2;/
$ s/$/\n}/
