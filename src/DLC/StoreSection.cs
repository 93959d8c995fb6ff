using System.Collections.Generic;

namespace DLC
{
    /// <summary>A named group of picture sets in the store.</summary>
    public class StoreSection
    {
        public string Name;
        /// <summary>Aliases of the section's sets.</summary>
        public List<string> Sets = new List<string>();
    }
}
