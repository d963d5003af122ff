using System;

namespace Serialized
{
    /// <summary>
    /// One saved line of a bought oar or boat.
    /// </summary>
    [Serializable]
    public class SavedItem
    {
        public int id;
        public bool isBought;
    }
}
