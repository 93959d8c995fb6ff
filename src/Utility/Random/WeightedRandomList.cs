using System.Collections.Generic;
using System.Linq;

namespace Utility.Random
{
    /// <summary>
    /// List whose GetRandom picks an item with a chance proportional to its weight.
    /// </summary>
    public class WeightedRandomList<T> : List<T> where T : IHaveWeight
    {
        /// <summary>
        /// An item of weight 0 (or less) is never picked; default when no item has weight.
        /// </summary>
        public T GetRandom()
        {
            double[] weights = this.Select( item => item.Weight ).ToArray();
            double pick = UnityEngine.Random.value * weights.Where( weight => weight > 0 ).Sum();

            for (int i = 0; i < Count; i++)
            {
                if (weights[i] <= 0)
                {
                    continue;
                }

                if (pick <= weights[i])
                {
                    return this[i];
                }

                pick -= weights[i];
            }

            return default(T);
        }
    }
}
