using System;
using System.Collections.Generic;
using Localization;

namespace UI.Tabs.Bot
{
    /// <summary>
    /// One language's texts, read and written as {"Items":[{"Key":..,"Value":..}]} by
    /// DataContractJsonSerializer.
    /// </summary>
    [Serializable]
    public class LanguageJson
    {
        public List<ItemJson> Items = new List<ItemJson>();
    }
}
