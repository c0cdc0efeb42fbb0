/*
 * Converts Devanagari text between Unicode and the other encodings named in FontName, using one
 * static table whose four columns give each glyph's string in each encoding. Replacer runs the
 * pipeline. GetAlphabate splits the input into the longest table tokens, up to five characters
 * each. The Check* passes move the ि and र् tokens between Unicode order and the order the font
 * strings store them in (ि before its consonant, र् after it). Convertor then swaps each token for
 * its target-column string, and Replacer joins the result. Token arrays have a fixed length, and
 * the first null slot marks the end of the data for every later stage.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// All members are static, and no method here writes to the two tables, so separate calls share
/// only read-only lookup data.
/// </summary>
public class ConvertHindi
{
    private static string[][] Langs = {

             new string[]{ "ों", null,"kas",null},

            new string[]{ "क", "d","d", "·¤"},
            new string[]{ "क", "Dk","Dk", "·¤"},
            new string[]{ "क्", "D","D", "€U"},
            new string[]{ "ख्", "[","[", "\u0081"},
             new string[]{ "ख", "[k","[k", "¹"},
            new string[]{ "ग", "x","x", "»"},
            new string[]{ "ग्", "X","X", "‚"},
            new string[]{ "ग", "Xk","Xk", ",æ"},
            new string[]{ "घ्", "?","?", "ƒ"},
            new string[]{ "घ", "?k","?k", "ƒæ"},
            new string[]{ "घ्", "?","Ä", "ƒ"},
            new string[]{ "ङ", "³","³", "¾"},
            new string[]{ "च", "p","p", "¿"},
            new string[]{ "च्", "P","P", "‘"},
            new string[]{ "च", "Pk","Pk", "‘æ"},
            new string[]{ "छ", "N","N", "À"},
            new string[]{ "ज", "t","t", "…æ"},
            new string[]{ "ज्", "T","T", "…"},
            new string[]{ "ज्", "T","T", "’"},
            new string[]{ "ज", "Tk","Tk", "Á"},
            new string[]{ "झ", ">",">", "Ûæ"},
            new string[]{ "झ्", "÷","÷", "Û"},
            new string[]{ "झ्", "÷","Ö", "Û"},
            new string[]{ "ञ", "¥","¥", "†æ"},
            new string[]{ "ञ्", "¥~","¥~", "†"},
            new string[]{ "ट्र", "Vª","Vª", "Åþ"},


            new string[]{ "ट", "V","V", "Å"},
            new string[]{ "ठ", "B","B", "Æ"},
            new string[]{ "ड़", "M+","M+", "¸Ç"},
            new string[]{ "ड्र", "Mª","Mª", "Çþ"},
            new string[]{ "ड", "M","M", "Ç"},
            new string[]{ "ढ़", "<+","<+", "É¸"},
            new string[]{ "ढ", "<","<", "É"},
            new string[]{ "ण्", ".",".", "‡"},
            new string[]{ "ण", ".k",".k", "‡æ"},
            new string[]{ "त", "r","r", "Ì"},
            new string[]{ "त्", "R","R", "ˆ"},
            new string[]{ "त", "Rk","Rk", "ˆæ"},
            new string[]{ "थ्", "F","F", "‰"},
            new string[]{ "थ", "Fk","Fk", "Í"},
            new string[]{ "थ", "Fk","Fk", "‰æ"},
            new string[]{ "द", "n","n", "Î"},
            new string[]{ "द", "n","n", "¼"},
            new string[]{ "ध्", "/","/", "Š"},
            new string[]{ "ध", "/k","/k", "Ï"},
            new string[]{ "ध्", "è","è", "Š"},
            new string[]{ "ध", "èk","èk", "Šæ"},
            new string[]{ "ध्", "/","Ë", "Š"},
            new string[]{ "न", "u","u", "Ù"},
            new string[]{ "न्", "U","U", "‹"},
            new string[]{ "न", "Uk","Uk", "‹æ"},
            new string[]{ "प्र", "iz","iz", "Âý"},
            new string[]{ "प", "i","i", "Â"},
            new string[]{ "प्", "I","I", "Œ"},
            new string[]{ "प", "Ik","Ik", "Œæ"},
            new string[]{ "फ", "Q","Q", "È¤"},
            new string[]{ "फ्", "¶","¶", "\u008D"},
            new string[]{ "ब", "c","c", "Õ"},
            new string[]{ "ब्", "C","C", "Ž"},
            new string[]{ "ब", "Ck","Ck", "Žæ"},
            new string[]{ "भ्", "H","H", "\u008F"},
            new string[]{ "भ", "Hk","Hk", "Ö"},
            new string[]{ "भ", "Hk","Ò", "\u008Fæ"},
            new string[]{ "म", "e","e", "×"},
            new string[]{ "म्", "E","E", "\u0090"},
            new string[]{ "म", "Ek","Ek", "×"},
            new string[]{ "य", ";",";", "Ø"},
            new string[]{ "य्", ";~","¸", "Ä"},
            new string[]{ "र", "j","j", "ÚU"},
            new string[]{ "ल", "y","y", "Ü"},
            new string[]{ "ल्", "Y","Y", "Ë"},
            new string[]{ "ल", "Yk","Yk", "¶"},
            new string[]{ "ल", "Yk","Yk", "Ëæ"},
            new string[]{ "व", "o","o", "ß"},
            new string[]{ "व्", "O","O", "Ã"},
            new string[]{ "व", "Ok","Ok", "Ãæ"},
            new string[]{ "श्", "'","'", "³"},
            new string[]{ "श", "'k","'k", "³æ"},

            new string[]{ "श", "'k","'k", "àæ"},
            new string[]{ "श", "'k","'k", "o"},
            new string[]{ "श्", "'","Ü", "à"},
            new string[]{ "ष्", "\"","\"", "c"},
            new string[]{ "ष", "\"","\"", "cæ"},
            new string[]{ "ष", "\"k","\"k", "á"},
            new string[]{ "स", "l","l", "â"},
            new string[]{ "स्", "L","L", "S"},
            new string[]{ "स", "Lk","Lk", "Sæ"},
            new string[]{ "ह", "g","g", "ã"},
            new string[]{ "ह्", "g~","g~", "±"},
            new string[]{ "ह्", "g~","º", "±"},
            new string[]{ "श्र", "J","J", "Ÿæ"},
            new string[]{ "क्ष्", "{","{", "ÿ"},
            new string[]{ "क्ष", "{k","{k", "ÿæ"},
            new string[]{ "त्र", "=","=", "˜æ"},
            new string[]{ "त्र", "=","=", "G"},
            new string[]{ "त्र्", "=~","<<", "˜"},
            new string[]{ "ज्ञ", "K","K", "™æ"},
            new string[]{ "ज्ञ्", "K~","K~", "™"},
            new string[]{ "द्व", "}","}", "m"},
            new string[]{ "रु", "#","#", "L"},
            new string[]{ "रू", ":",":", "M"},
            new string[]{ "द्ध", ")",")", "h"},
            new string[]{ "त्त्", "Ù","Ù", "ž"},
            new string[]{ "त्त", "Ùk","Ùk", "žæ"},
            new string[]{ "क्त", "Dr","ä", "Q"},
            new string[]{ "द्य", "|","|", "l"},
            new string[]{ "ळ", "G","G", "Ý"},
            new string[]{ "क्र", "Ø","Ø", "R"},
            new string[]{ "ट्ट", "ê","ê", "^"},
            new string[]{ "औ", "vkS","vkS", "¥õ"},
            new string[]{ "औ", "vkS","vkS", "¥æñ"},
            new string[]{ "ओ", "vks","vks", "¥ô"},
            new string[]{ "ओ", "vks","vks", "¥æð"},
            new string[]{ "आ", "vk","vk", "¥æ"},
            new string[]{ "अ", "v","v", "¥"},
            new string[]{ "ई", "bz","bz", "§ü"},
            new string[]{ "ई", "bz","Ã", "§ü"},
            new string[]{ "ई", "bz","bz", "§ü"},
            new string[]{ "ईं", "bza","b±", "§Z"},
            new string[]{ "इ", "b","b", "§"},
            new string[]{ "उ", "m","m", "©"},
            new string[]{ "ऊ", "Å","Å", "ª"},
            new string[]{ "ऋ", "_","_", "«"},
            new string[]{ "ॠ", null, null, "¬"},
            new string[]{ "ऐ", ",s",",s", "°ð"},
            new string[]{ "ए", ",",",", "°"},
            new string[]{ "्", "~","~", "÷"},
            new string[]{ "ि", "f","f", "ç"},
            new string[]{ "ो", "ks","ks", "ô"},
            new string[]{ "ौ", "kS","kS", "õ"},
            new string[]{ "ा", "k","k", "æ"},
            new string[]{ "ी", "h","h", "è"},
            new string[]{ "ु", "q","q", "é"},
            new string[]{ "ू", "w","w", "ê"},

            new string[]{ "ु", "q","q", "ä"},
            new string[]{ "ू", "w","w", "å"},
            new string[]{ "ॄ", null, null, "ì"},
            new string[]{ "ॢ", null, null, "í"},
            new string[]{ "ृ", "`","`", "ë"},
            new string[]{ "े", "s","s", "Ô"},
            new string[]{ "े", "s","s", "ð"},
            new string[]{ "ै", "S","S", "ñ"},
            new string[]{ "ं", "a","a", "´"},
            new string[]{ "ं", "a","a", "¢"},
            new string[]{ "ँ", "¡","¡", "¡"},
            new string[]{ ":", "%","%", "Ñ"},
            new string[]{ "़", null, null, "¸"},
            new string[]{ "ॅ", null, null, "ò"},
            new string[]{ "।", "A","A", "Ð"},
            new string[]{ ",", "]","]", ","},
            new string[]{ ";", "(","(", ";"},
            new string[]{ ".", "-","-", "."},
            new string[]{ "?", "\\","\\", "?"},
            new string[]{ "‘", "^","^", "Ò"},
            new string[]{ "’", "*","*", "Ó"},
            new string[]{ "-", "&","&", "-"},
            new string[]{ " "," ", " ", ""},
            new string[]{ " "," ", " ", "U"},
            new string[]{ " "," ", " ", "¤"},
            new string[]{ "०","0", "å", "0"},
            new string[]{ "१","1", "ƒ", "1"},
            new string[]{ "२","2", "„", "2"},
            new string[]{ "३","3", "…", "3"},
            new string[]{ "४","4", "†", "4"},
            new string[]{ "५","5", "‡", "5"},
            new string[]{ "६","6", "ˆ", "6"},
            new string[]{ "७","7", "‰", "7"},
            new string[]{ "८","8", "Š", "8"},
            new string[]{ "९","9", "‹", "9"},
            new string[]{ "्र", null, "z", "A"},
            new string[]{ "्र", null, "z", "ý"},
            new string[]{ "्र", null, "z", "þ"},
            new string[]{ "र्", "Z","Z", "ⁿü"},
            new string[]{ "द्द", null, "Ì", "g"},
            new string[]{ "द्द", null, "í", "g"},
            new string[]{ "ट्ट", null, "Í", "^"},
            new string[]{ "्य", null, "Ó", "K"},
            new string[]{ "ड्ढ", null, "Ô", "b"},

            new string[]{ "ऑ", null, "v,", "¥æò"},
            new string[]{ "ॉ", null, ",", "æò"},
            new string[]{ "ऽ", null, "•", "ù"},
            new string[]{ "ऽ", null, "·", "ù"},
            new string[]{ "ह्न", null, "à", "q"},
            new string[]{ "ह्य", null, "á", "s"},
            new string[]{ "हृ", null, "â", "N"},
            new string[]{ "ह्म", null, "ã", "±×"},
            new string[]{ "ह्र", null, "ºz", "O"},
            new string[]{ "छ्य", null, "Nî", null},
            new string[]{ "ट्य", null, "Vî", null},
            new string[]{ "ठ्य", null, "Bî", null},
            new string[]{ "ड्य", null, "Mî", null},
            new string[]{ "ढ्य", null, "<î", null},
            new string[]{ "ढ्र", null, "<ªª", null},
            new string[]{ "छ्र", null, "Nª", null},
            new string[]{ "फ्र", null, "Ý", null},
            new string[]{ "द्र", null, "æ", null},
            new string[]{ "प्र", null, "ç", null},
            new string[]{ "प्र", null, "Á", null},
            new string[]{ "ग्र", null, "xz", null},
            new string[]{ "ीं", null, "È", null},
            new string[]{ "ट्ठ", null, "Î", null},
            new string[]{ "कृ", null, "Ñ", null},
            new string[]{ "“", null, "Þ", null},
            new string[]{ "”", null, "ß", null},
            new string[]{ ";", null, "(", null},
            new string[]{ "(", null, "¼", null},
            new string[]{ ")", null, "½", null},
            new string[]{ "{", null, "¿", null},
            new string[]{ "}", null, "À", null},
            new string[]{ "=", null, "¾", null},
            new string[]{ ".", null, "-", null},
            new string[]{ "॰", null, "Œ", null},
            new string[]{ "ð¢", null, null, "¢ð"},
            new string[]{ "´ð", null, null, "ð´"},
            new string[]{ "ð¸", null, null, "¸ð"},
            new string[]{  "'", null, null, "Ò"},

            new string[]{ "फ़्", null, null, "¸\u008D"},
            new string[]{ "क़", null, null, "¸•"},
            new string[]{ "ख़", null, null, "¸¹"},
            new string[]{ "ग़", null, null, "¸»"},
            new string[]{ "ज़", null, null, "¸Á"},
            new string[]{ "ढ़", null, null, "¸É"},
            new string[]{ "फ़", null, null, "¸È"},
            new string[]{ "य़", null, null, "¸Ø"},
            new string[]{ "ऱ", null, null, "¸Ú"},
            new string[]{ "ऩ", null, null, "¸Ù"},
            new string[]{ "क्च", null, null, "B"},
            new string[]{ "ष्ट", null, null, "C"},
            new string[]{ "ष्ठ", null, null, "D"},
            new string[]{ "श्व", null, null, "E"},
            new string[]{ "स्न", null, null, "F"},
            new string[]{ "॥", null, null, "H"},
            new string[]{ "ढ्ढ", null, null, "I"},
            new string[]{ "छ्व", null, null, "J"},
            new string[]{ "क्क", null, "ô", "P"},
            new string[]{ "ञ्ज", null, null, "T"},
            new string[]{ "ङ्क", null, null, "V"},
            new string[]{ "ङ्ख", null, null, "W"},
            new string[]{ "ङ्ग", null, null, "X"},
            new string[]{ "ङ्घ", null, null, "Y"},
            new string[]{ "क्व", null, null, "`"},
            new string[]{ "ड्ड", null, null, "a"},
            new string[]{ "स्र", null, null, "d"},
            new string[]{ "द्ग", null, null, "e"},
            new string[]{ "द्घ", null, null, "f"},
            new string[]{ "द्ब", null, null, "i"},
            new string[]{ "द्भ", null, null, "j"},
            new string[]{ "द्म", null, null, "k"},
            new string[]{ "ठ्ठ", null, null, "n"},

            new string[]{ "श्च", null, null, "p"},
            new string[]{ "ह्म्", null, null, "r"},
            new string[]{ "ह्ल", null, null, "t"},
            new string[]{ "ह्व", null, null, "u"},
            new string[]{ "प्त", null, null, "#"},
            new string[]{ "त्न", null, null, "%"},
            new string[]{ "ञ्च", null, null, "@"},
            new string[]{ "ल्ल", null, null, "„"},
            new string[]{ "ष्ट्व", null, null, "¦"},
            new string[]{ "ङ्क्ष", null, null, "¨"},
            new string[]{ "ख्न", null, null, "¯"},
            new string[]{ "द्ब्र", null, null, "µ"},
            new string[]{ "ख्र", null, null, "º"},
            new string[]{ "ष्ट्र", null, null, "Cþ"},

            new string[]{ "ज़्", null, null, "Ê"},
            new string[]{ "च्च्", null, null, "“"},
            new string[]{ "ज्ज्", null, null, "”"},
            new string[]{ "न्न", null, null, "óæ"},
            new string[]{ "न्न्", null, null, "ó"},

            new string[]{ "0", null, null, "®"},
            new string[]{ "1", null, null, "v"},
            new string[]{ "2", null, null, "w"},
            new string[]{ "3", null, null, "x"},
            new string[]{ "4", null, null, "y"},
            new string[]{ "5", null, null, "z"},
            new string[]{ "6", null, null, "{"},
            new string[]{ "7", null, null, "|"},
            new string[]{ "8", null, null, "}"},
            new string[]{ "9", null, null, "~"},
            new string[]{ "े", null, null, "्ो"},
            new string[]{ "ै", null, null, "्ौ"},
            new string[]{ "े", null, null, "्ाे"},
            new string[]{ "ा", null, null, "्ाा"},
            new string[]{ "ो", null, null, "ाे"},
            new string[]{ "ो", null, null, "ाे"},
            new string[]{ "ौ", null, null, "ाै"},
            new string[]{ "ुं", null, null, "ंु"},
            new string[]{ "ओ", null, null, "ओे"},
            new string[]{ "ो", null, null, "ोे"},
            new string[]{ "ो", null, null, "ाे"},
            new string[]{ "ईं", null, null, "ईंं"},

            new string[]{ "श्", null, "‘", null},
            new string[]{ "औ", null, "v©", null},
            new string[]{ "ष्", null, "“", null},
            new string[]{ "ष", null, "”k", null},
            new string[]{ "ष", null, "“k", null},
            new string[]{ "ओं", null, "vkas", null},
            new string[]{ "¶", null, "ksZa", null},
            new string[]{ "ें", null, "as", null},
            new string[]{ "\u200D", null, "Æ", null},
            new string[]{ "ौ", null, "©", null},
            new string[]{ "ँ", null, "Wa", null},
            new string[]{ "ँ", null, "W", null},
            new string[]{ ".", null, "-", null},
            new string[]{ "ओ", null, "v¨", null},
            new string[]{ "ो", null, "¨", null},
            new string[]{ "े", null, "¢", null},
            new string[]{ "श", null, "‘k", null},
            new string[]{ "ka", null, "ो", null},
            new string[]{ "़", null, "+", null},
            new string[]{ "ई", null, "bZ", null}

        };

    /// <summary>
    /// The numeric values 0 to 3 double as column indices into every Langs row, so the member order
    /// must stay the same as the column order.
    /// </summary>
    public enum FontName { Unicode, Agra, KurtiDev, Chanakya };

    /// <summary>
    /// Base consonants that CheckConsonal checks when the reorder passes decide whether a token
    /// starts a syllable that ि or र् must move around.
    /// </summary>
    private static string[] Consonal = {"क", "ख", "ग", "घ", "च", "छ", "ज", "झ", "ट", "ठ", "ड़", "ड", "ढ़", "ढ", "ण", "त", "थ", "द", "ध", "न", "प", "फ", "ब", "भ",  "म", "य", "र", "ल", "व", "श", "ष", "स", "ह"};
    /// <summary>
    /// Converts txt from srcLayout to targetLayout and returns the new string. Convertor maps
    /// tokens one by one in place. So when the source is Unicode, ि and र् are first moved into
    /// font order, and when the target is Unicode they are moved back afterwards. Between two
    /// non-Unicode layouts, tokens are mapped without any reordering. A character with no row, or
    /// whose row has no target form, comes out unchanged.
    /// </summary>
    public static string Replacer(FontName srcLayout, FontName targetLayout, string txt)
    {
        StringBuilder outTxt = new StringBuilder();
        // Tokenising depends on the target too. A multi-character sequence is kept whole only when
        // its row has a target form; otherwise shorter pieces are tried.
        string[] alpha = GetAlphabate(txt, srcLayout, targetLayout);
        // The i-matra pass runs before the reph pass, and both work on the same token array.
        if (srcLayout.ToString() == "Unicode")
        {
            alpha = CheckEKaMattraFromUni(alpha);
            alpha = CheckRaFromUni(alpha);
        }

        string[] resultString = Convertor(srcLayout, targetLayout, alpha);

        if (targetLayout.ToString() == "Unicode")
        {
            // CheckEKaMattraToUni may hand back a new array of the same length built through a
            // List, and may leave empty-string slots; the join below handles both.
            resultString = CheckEKaMattraToUni(resultString);
            resultString = CheckRaToUni(resultString);
        }

        // Joins the tokens in order. Every stage leaves unused trailing slots null, so the first
        // null ends the output.
        foreach (string item in resultString)
        {
            if (item == null)
                break;
            // An empty token is written as one space. This is how a target cell holding "" still
            // yields a visible gap; the first space row in the Chanakya column is an example.
            if (item == "")
                outTxt.Append(" ");
            outTxt.Append(item);
        }

        return outTxt.ToString();
    }

    /// <summary>
    /// Greedy longest match. At each position it reads up to five characters and tries lengths 5,
    /// 4, 3 and 2 in turn. It accepts the first length that AlphabateFinder finds; failing all, it
    /// takes one character. Example, Unicode→KurtiDev "स्थि": "स्थि" and "स्थ" fail and "स्"
    /// matches. Then "थि" fails and "थ" is taken, then "ि". The result is ["स्","थ","ि",null].
    /// </summary>
    private static string[] GetAlphabate(string txt, FontName srcLayout, FontName targetLayout)
    {
        string tempStirng;
        char[] charArry = txt.ToCharArray();
        // One extra slot stays '\0' as a sentinel. A read at count+k happens only after count+k-1
        // was not '\0', so the window never indexes past the array. A '\0' inside txt cuts the
        // window short as well.
        char[] charArry2 = new char[charArry.Length + 1];
        // One slot per input character is enough, since every token uses at least one character.
        // Slots after the last token stay null.
        string[] resultString = new string[charArry.Length];
        for (int i = 0; i < charArry.Length; i++)
        {
            charArry2[i] = charArry[i];
        }
        int count = 0;
        int count2 = 0;
        // count walks the input characters and count2 the output slots; the loop ends after the
        // last real character.
        while (count < charArry2.Length - 1)
        {
            // Build the window from the current character plus as many following ones as exist, up
            // to five in all, stopping at the first '\0'.
            tempStirng = charArry2[count].ToString();
            if (charArry2[count + 1].ToString() != "\0")
            {
                tempStirng = tempStirng + charArry2[count + 1].ToString();
                if (charArry2[count + 2].ToString() != "\0")
                {
                    tempStirng = tempStirng + charArry2[count + 2].ToString();
                    if (charArry2[count + 3].ToString() != "\0")
                    {
                        tempStirng = tempStirng + charArry2[count + 3].ToString();

                        if (charArry2[count + 4].ToString() != "\0")
                        {
                            tempStirng = tempStirng + charArry2[count + 4].ToString();
                        }
                    }
                }
            }

            // Each level accepts the window only at exactly its length. So a window already
            // shorter than five near the end of the text falls through to its own length. count
            // then moves by length minus one here, plus the increment below.
            if (AlphabateFinder(tempStirng, srcLayout, targetLayout) & tempStirng.Length == 5)
            {
                resultString[count2] = tempStirng;
                count = count + 4;
            }
            else
            {
                // Drop the last character and retry one shorter.
                if (tempStirng.Length == 5)
                    tempStirng = tempStirng.Remove(tempStirng.Length - 1);
                if (AlphabateFinder(tempStirng, srcLayout, targetLayout) & tempStirng.Length == 4)
                {
                    resultString[count2] = tempStirng;
                    count = count + 3;
                }
                else
                {
                    if (tempStirng.Length == 4)
                        tempStirng = tempStirng.Remove(tempStirng.Length - 1);
                    if (AlphabateFinder(tempStirng, srcLayout, targetLayout) & tempStirng.Length == 3)
                    {
                        resultString[count2] = tempStirng;
                        count = count + 2;

                    }
                    else
                    {
                        if (tempStirng.Length == 3)
                            tempStirng = tempStirng.Remove(tempStirng.Length - 1);
                        if (AlphabateFinder(tempStirng, srcLayout, targetLayout) & tempStirng.Length == 2)
                        {
                            resultString[count2] = tempStirng;
                            count = count + 1;
                        }
                        else
                        {
                            // Nothing of two or more characters matched. The single character
                            // becomes its own token whether or not the table knows it, and
                            // Convertor copies it through if it has no row.
                            if (tempStirng.Length == 2)
                                tempStirng = tempStirng.Remove(tempStirng.Length - 1);
                            resultString[count2] = tempStirng;
                        }
                    }
                }
            }
            // Step past the token's last character and move to the next output slot.
            count++;
            count2++;
        }
        return resultString;
    }

    /// <summary>
    /// Returns true only when the first row whose source column equals st also has a target form.
    /// Later rows with the same source string are never looked at. So a null target in that first
    /// row rules out st as a token, even if a later row has a form.
    /// </summary>
    private static bool AlphabateFinder(string st, FontName srcLayout, FontName targetLayout)
    {
        for (int i = 0; i < Langs.Length; i++)
        {
            if (Langs[i][(int)srcLayout] == st)
            {
                if (Langs[i][(int)targetLayout] == null)
                    return false;
                else
                    return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Maps each token to its target-column string with the same first-match rule as FindIndex. A
    /// token with no row, or with a null target cell, is copied unchanged. Output is written from
    /// the front into an array the input's length, so a skipped token leaves one more trailing
    /// null.
    /// </summary>
    public static string[] Convertor(FontName srcLayout, FontName targetLayout, string[] alphaAr)
    {
        int i = 0;
        int count = 0;
        string[] strgArray = new string[alphaAr.Length];

        foreach (string mC in alphaAr)
        {
            // A "\r" token becomes Environment.NewLine. The "\n" branch below writes nothing, so a
            // "\r\n" pair yields a single platform newline.
            if (mC == "\r")
            {
                strgArray[count] = Environment.NewLine;
                count++;
                continue;
            }
            else if (mC == "\n")
            {
                // A "\n" token produces no output and takes no output slot.
                continue;
            }
            // The first null marks the end of GetAlphabate's tokens; return with the remaining
            // slots left null.
            if (mC == null)
            {
                return strgArray;
            }
            i = FindIndex(mC, srcLayout, targetLayout);
            // i is -1 when no row has mC in the source column.
            if (FindIndex(mC, srcLayout, targetLayout) >= 0)
            {
                // The row exists but lacks a target form, so the source token is kept. For
                // example, Unicode "ॠ" to Agra hits a null Agra cell and stays "ॠ".
                if (Langs[i][(int)targetLayout] == null)
                {
                    strgArray[count] = mC;
                }
                else
                {
                    strgArray[count] = Langs[i][(int)targetLayout];
                }
            }
            else
            {
                strgArray[count] = mC;
            }

            count += 1;
        }

        return strgArray;
    }

    /// <summary>
    /// Returns the index of the first Langs row whose srcLayout column equals mC, or -1 when there
    /// is none.
    /// </summary>
    private static int FindIndex(string mC, FontName srcLayout, FontName targetLayout)
    {
        int i;
        i = -1;

        for (int j = 0; j < Langs.Length; j++)
        {
            if (Langs[j][(int)srcLayout] == mC)
            {
                i = j;
                return j;
            }
        }
        return i;
    }

    /// <summary>
    /// Moves each Unicode "ि" token from after its consonant to before it. When that consonant
    /// follows a two-character consonant+virama half form such as "स्", ि goes in front of both. So
    /// ["स्","थ","ि"] becomes ["ि","स्","थ"], which KurtiDev renders as "f","L","Fk" = "fLFk". A
    /// longer consonant+virama token there is a complete conjunct, so ि moves only before the
    /// adjacent consonant. The array is changed in place and returned.
    /// </summary>
    private static string[] CheckEKaMattraFromUni(string[] alphaString)
    {
        char[] aryAlphaSplit = new char[4];
        // Scans backwards and stops at index 1, so a ि at index 0 stays put. After a move, i drops
        // past the moved tokens and the loop's i-- steps on, so they are not examined again.
        for (int i = alphaString.Length - 1; i > 0; i--)
        {
            if (alphaString[i] != null)
            {
                if (alphaString[i] == "ि")
                {
                    aryAlphaSplit = alphaString[i - 1].ToCharArray();
                    // Only a ि whose preceding token starts with a consonant moves; after a vowel
                    // sign or any other token it stays in place.
                    if (CheckConsonal(aryAlphaSplit[0]))
                    {
                        // To Check हलंत
                        if (i - 2 >= 0)
                        {
                            aryAlphaSplit = alphaString[i - 2].ToCharArray();
                            if (aryAlphaSplit.Length > 1)
                            {
                                // (char)2381 is U+094D, the Devanagari virama. A token made of a
                                // consonant then the virama is a half form that ि must pass as
                                // well.
                                if (CheckConsonal(aryAlphaSplit[0]) & aryAlphaSplit[1] == (char)2381)
                                {
                                    // The token is longer than two characters, so it is a whole
                                    // conjunct such as "क्ष" and forms its own syllable. ि only
                                    // swaps with the consonant after it.
                                    if (aryAlphaSplit.Length > 2)
                                    {
                                        alphaString[i] = alphaString[i - 1];
                                        alphaString[i - 1] = "ि";
                                        i -= 1;
                                    }
                                    else
                                    {
                                        // Two-character half form: rotate the three slots so ि
                                        // lands before the half form and the consonant, then skip
                                        // both.
                                        alphaString[i] = alphaString[i - 1];
                                        alphaString[i - 1] = alphaString[i - 2];
                                        alphaString[i - 2] = "ि";
                                        i -= 2;
                                    }
                                }
                                else
                                {
                                    // Token i-2 starts with something other than a
                                    // consonant+virama pair, so ि only swaps with its consonant.
                                    alphaString[i] = alphaString[i - 1];
                                    alphaString[i - 1] = "ि";
                                    i -= 1;
                                }
                            }
                            else
                            {
                                // Token i-2 is a single character, which cannot be a half form;
                                // plain swap.
                                alphaString[i] = alphaString[i - 1];
                                alphaString[i - 1] = "ि";
                                i -= 1;
                            }
                        }
                        else
                        {
                            // ि sits at index 1, so only the consonant precedes it; plain swap.
                            alphaString[i] = alphaString[i - 1];
                            alphaString[i - 1] = "ि";
                            i -= 1;
                        }
                    }
                }
            }
        }

        return alphaString;
    }

    /// <summary>
    /// Reverse of CheckEKaMattraFromUni, applied after conversion to Unicode. A "ि" token standing
    /// before a consonant token moves after it. When a half form is followed by a single consonant,
    /// ि moves after both, so ["ि","स्","थ"] becomes ["स्","थ","ि"], i.e. "स्थि". Scanning
    /// forwards, i advances past moved tokens. A half form followed by "त्र" or "द्र" has its own
    /// rules. May return a new array of the same length.
    /// </summary>
    private static string[] CheckEKaMattraToUni(string[] alphaString)
    {
        char[] aryAlphaSplit = new char[4];
        for (int i = 0; i < alphaString.Length - 1; i++)
        {
            // The first null ends the data; the rest of the array is not scanned.
            if (alphaString[i] == null)
            {
                return alphaString;
            }
            // A ि followed by the end-of-data null is left where it is.
            if (alphaString[i] == "ि" & alphaString[i + 1] != null)
            {
                aryAlphaSplit = alphaString[i + 1].ToCharArray();
                if (CheckConsonal(aryAlphaSplit[0]))
                {
                    // To Check हलंत
                    if (aryAlphaSplit.Length > 1)
                    {
                        // The second character is the virama U+094D, so the next token is a half
                        // form or a longer conjunct.
                        if (aryAlphaSplit[1] == (char)2381)
                        {
                            // A consonant+virama token longer than two characters is a whole
                            // conjunct such as "क्ष", so ि simply moves after it.
                            if (aryAlphaSplit.Length > 2)
                            {
                                alphaString[i] = alphaString[i + 1];
                                alphaString[i + 1] = "ि";
                                i += 1;
                            }
                            else
                            {
                                // Two-character half form: ि moves after the half form and the
                                // next token only if that token is one consonant character.
                                // Otherwise nothing moves at this step.
                                if (i + 2 < alphaString.Length)
                                {
                                    aryAlphaSplit = alphaString[i + 2].ToCharArray();
                                    if (aryAlphaSplit.Length == 1 & CheckConsonal(aryAlphaSplit[0]))
                                    {
                                        alphaString[i] = alphaString[i + 1];
                                        alphaString[i + 1] = alphaString[i + 2];
                                        alphaString[i + 2] = "ि";
                                        i += 2;
                                    }
                                }

                                // When the token two places after i is "त्र", the half form, "त्र"
                                // and ि are merged into one token at i, e.g. "स्" gives "स्त्रि".
                                // Later tokens are then pulled back to close the gap, and the
                                // slots they vacate are set to "". Given
                                // ["ि","स्","त्र",A,B,C,null] the result is
                                // ["स्त्रि",A,B,C,"","",null].
                                if (i + 2 < alphaString.Length && alphaString[i + 2] == "त्र")
                                {
                                    alphaString[i] = alphaString[i + 1] + "त्रि";
                                    alphaString[i + 1] = "";
                                    alphaString[i + 2] = "";
                                    // Length >= i+5 guarantees that slots i+3 and i+4 exist before
                                    // they are shifted back.
                                    if (alphaString.Length >= i + 5)
                                    {
                                        alphaString[i + 1] = alphaString[i + 3];
                                        alphaString[i + 2] = alphaString[i + 4];
                                        alphaString[i + 3] = "";
                                        alphaString[i + 4] = "";
                                        // Length > i+6 guarantees slot i+5 exists before it is
                                        // shifted back.
                                        if (alphaString.Length > i + 6)
                                        {
                                            alphaString[i + 3] = alphaString[i + 5];
                                            alphaString[i + 4] = "";
                                            alphaString[i + 5] = "";
                                        }
                                    }
                                }

                                // Half form followed by "द्र" in an array of at least six slots. ि
                                // is removed from slot i and reinserted one slot later, so
                                // ["ि","स्","द्र"] becomes ["स्","ि","द्र"]. The List round trip
                                // keeps the length but replaces the array reference.
                                if (alphaString.Length >= 6 && i + 2 < alphaString.Length && alphaString[i + 2] == "द्र")
                                {
                                    List<string> list = alphaString.ToList();
                                    list.RemoveAt(i);
                                    list.Insert(i + 1, "ि");
                                    alphaString = list.ToArray();
                                }
                            }
                        }
                        else
                        {
                            // The second character is not the virama, as in a token like "रु", so
                            // ि swaps with the whole token.
                            alphaString[i] = alphaString[i + 1];
                            alphaString[i + 1] = "ि";
                            i += 1;
                        }
                    }
                    else
                    {
                        // Single consonant character: plain swap.
                        alphaString[i] = alphaString[i + 1];
                        alphaString[i + 1] = "ि";
                        i += 1;
                    }
                }
            }
        }

        return alphaString;
    }

    private static string[] CheckRaToUni(string[] alphaString)
    {
        char[] aryAlphaSplit = new char[4];
        char[] aryAlphaCheck = new char[2];
        // Stops at index 1, since a र् at index 0 has nothing to move in front of.
        for (int i = alphaString.Length - 1; i > 0; i--)
        {
            if (alphaString[i] != null)
            {
                // To Move र in Next Letter Byelenght like Saptrishi From सप्त्रिषि
                if (alphaString[i] == "र्")
                {
                    aryAlphaSplit = alphaString[i - 1].ToCharArray();
                    // aryAlphaCheck keeps the first character of the token before र् for the
                    // second rule below; aryAlphaSplit is reused meanwhile.
                    aryAlphaCheck = alphaString[i - 1].ToCharArray();
                    if (CheckConsonal(aryAlphaSplit[0]))
                    {
                        aryAlphaSplit = alphaString[i - 1].ToCharArray();
                        // To Check हलंत
                        if (i - 2 >= 0)
                        {
                            aryAlphaSplit = alphaString[i - 2].ToCharArray();
                            if (aryAlphaSplit.Length > 1)
                            {
                                // Token i-2 is longer than one character. र् moves only if that
                                // token is a consonant+virama form; any other multi-character
                                // token there leaves र् in place.
                                if (CheckConsonal(aryAlphaSplit[0]) & aryAlphaSplit[1] == (char)2381)
                                {
                                    // A longer consonant+virama token is a complete conjunct, so
                                    // र् goes only in front of the adjacent consonant.
                                    if (aryAlphaSplit.Length > 2)
                                    {
                                        alphaString[i] = alphaString[i - 1];
                                        alphaString[i - 1] = "र्";
                                        i -= 1;
                                    }
                                    else
                                    {
                                        // Two-character half form before the consonant: र् goes in
                                        // front of both, so ["स्","थ","र्"] becomes
                                        // ["र्","स्","थ"].
                                        alphaString[i] = alphaString[i - 1];
                                        alphaString[i - 1] = alphaString[i - 2];
                                        alphaString[i - 2] = "र्";
                                        i -= 2;
                                    }
                                }
                            }
                            else
                            {
                                // A single-character token before the consonant cannot be a half
                                // form, so र् just swaps with the consonant.
                                alphaString[i] = alphaString[i - 1];
                                alphaString[i - 1] = "र्";
                                i -= 1;
                            }
                        }
                        else
                        {
                            // र् is at index 1 with only the consonant before it; plain swap.
                            alphaString[i] = alphaString[i - 1];
                            alphaString[i - 1] = "र्";
                            i -= 1;
                        }
                    }
                }

                // To Move र in Next Letter Like -- denger

                if (alphaString[i] == "र्" && !CheckConsonal(aryAlphaCheck[0]))
                {
                    // र् follows a token that does not start with a consonant, such as a vowel
                    // sign. Walk back to the nearest token that starts with a consonant and put र्
                    // in front of it. In the "dkZ" example, current goes from 2 to 1 and then to
                    // 0, the "क" slot.
                    int current = i;

                    // Stops when the token before current starts with a consonant, or when current
                    // has reached 1.
                    while (!CheckConsonal((char)alphaString[current - 1].ToCharArray()[0]))
                    {
                        if ((current - 1) == 0)
                            break;

                        current -= 1;
                    }

                    // current now indexes the consonant token, or 0 when the walk ran out.
                    current -= 1;

                    // No token before र् starts with a consonant, so र् stays where it is.
                    if (current == 0 && !CheckConsonal(alphaString[0].ToCharArray()[0]))
                    {
                        continue;
                    }
                    // Removing then inserting keeps the array length. current is below i, so the
                    // removal does not shift the insertion point.
                    List<string> list = alphaString.ToList();
                    list.RemoveAt(i);
                    list.Insert(current, "र्");
                    alphaString = list.ToArray();
                    // Continue just below the moved र् so the tokens before it are still checked
                    // in this pass.
                    i = Math.Max(current - 1, 0);
                }

                // To Move र in Next Letter

                if (alphaString[i] == "\u200D" && i + 1 < alphaString.Length)
                {
                    // A zero-width-joiner token, produced by the KurtiDev "Æ" row, becomes "र्"
                    // joined to the next token, and the next slot becomes "ि".
                    alphaString[i] = "र्" + alphaString[i + 1];
                    alphaString[i + 1] = "ि";
                    i -= 1;
                }



                if (alphaString[i] == "¶")
                {
                    // The "¶" marker, produced by the KurtiDev "ksZa" row, becomes the preceding
                    // token plus "ों", and "र्" is written into the preceding slot.
                    alphaString[i] = alphaString[i - 1] + "ों";
                    alphaString[i - 1] = "र्";
                    i -= 1;
                }
            }
        }
        return alphaString;
    }

    /// <summary>
    /// Before conversion from Unicode, moves each "र्" token after the syllable it precedes. Before
    /// a single consonant or a whole conjunct, र् swaps with it. Before a two-character half form,
    /// it moves past the half form and the next token only if that token is one consonant
    /// character; when the half form is the last slot, it moves past the half form alone. Example:
    /// "धर्म" tokenises to ["ध","र्","म"], becomes ["ध","म","र्"], and converts to KurtiDev "/keZ".
    /// </summary>
    private static string[] CheckRaFromUni(string[] alphaString)
    {
        char[] aryAlphaSplit = new char[4];
        for (int i = 0; i < alphaString.Length - 1; i++)
        {
            // The first null ends the data; the rest of the array is not scanned.
            if (alphaString[i] == null)
            {
                return alphaString;
            }
            // A र् followed by the end-of-data null is left alone.
            if (alphaString[i] == "र्" & alphaString[i + 1] != null)
            {
                aryAlphaSplit = alphaString[i + 1].ToCharArray();
                if (CheckConsonal(aryAlphaSplit[0]))
                {
                    // To Check हलंत
                    if (aryAlphaSplit.Length > 1)
                    {
                        // The second character is the virama U+094D, so the next token is a half
                        // form or a longer conjunct.
                        if (aryAlphaSplit[1] == (char)2381)
                        {
                            if (aryAlphaSplit.Length > 2)
                            {
                                alphaString[i] = alphaString[i + 1];
                                alphaString[i + 1] = "र्";
                                i += 1;
                            }
                            else
                            {
                                if (i + 2 < alphaString.Length)
                                {
                                    aryAlphaSplit = alphaString[i + 2].ToCharArray();
                                    // Half form then a single consonant character: rotate so र्
                                    // follows both. Any other token in that slot leaves र् in
                                    // place.
                                    if (aryAlphaSplit.Length == 1 & CheckConsonal(aryAlphaSplit[0]))
                                    {
                                        alphaString[i] = alphaString[i + 1];
                                        alphaString[i + 1] = alphaString[i + 2];
                                        alphaString[i + 2] = "र्";
                                        i += 2;
                                    }
                                }
                                else
                                {
                                    // The half form fills the last slot, so र् moves past the half
                                    // form alone.
                                    alphaString[i] = alphaString[i + 1];
                                    alphaString[i + 1] = "र्";
                                    i += 1;
                                }
                            }
                        }
                        else
                        {
                            // The second character is not the virama, so र् swaps with the whole
                            // token.
                            alphaString[i] = alphaString[i + 1];
                            alphaString[i + 1] = "र्";
                            i += 1;
                        }
                    }
                    else
                    {
                        alphaString[i] = alphaString[i + 1];
                        alphaString[i + 1] = "र्";
                        i += 1;
                    }
                }
            }
        }
        return alphaString;
    }

    /// <summary>
    /// True when the character, as a one-character string, equals an entry of Consonal; it is found
    /// by a linear scan of that table.
    /// </summary>
    private static bool CheckConsonal(char conso)
    {
        foreach (string trem in Consonal)
        {
            if (trem == conso.ToString())
            {
                return true;
            }
        }
        return false;
    }
}
