/*
 * Common fields that the character, power-up, suit and transform configs inherit, with defaults
 * kept when the JSON leaves them out.
 */
using System.Collections.Generic;

namespace BloomixQuest.Configuration
{
    public class BaseConfig
    {
        public bool isUnLocked = false;
        public string title = string.Empty;
        public string description = string.Empty;
        public bool isShowInStore = true;
        public List<string> userData = new List<string>();
    }
}
