/*
 * Maps interface-language JSON for Newtonsoft.Json: a root "horoscope" object whose "p1" key fills
 * the P1 property.
 */
using Newtonsoft.Json;

namespace GemstoneExplorer.Models {
    public class InterfaceLanguage {
        [JsonProperty("horoscope")]
        public Horoscope Horoscope {
            get;
            set;
        }
    }

    public class Horoscope {
        [JsonProperty("p1")]
        public P1 P1 {
            get;
            set;
        }
    }
}
