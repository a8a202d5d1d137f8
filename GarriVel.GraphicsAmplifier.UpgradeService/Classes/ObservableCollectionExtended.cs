using System.Collections.Generic;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Classes
{
    /// <summary>
    /// Class of extended methods for ObservableCollections
    /// </summary>
    public static class ObservableCollectionExtended
    {
        /// <summary>
        /// Replace the output contents with the string form of every input item
        /// </summary>
        /// <param name="output"></param>
        /// <param name="input"></param>
        /// <returns></returns>
        public static ICollection<string> AddRange(this ICollection<string> output, ICollection<object> input)
        {
            output.Clear();

            if (input != null)
            {
                foreach (var item in input)
                {
                    output.Add(item.ToString());
                }
            }            
            return output;
        }
    }
}
