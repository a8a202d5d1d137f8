using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GarriVel.GraphicsAmplifier.UpgradeService.Helpers
{
    /// <summary>
    /// Class of extended methods of version
    /// </summary>
    public static class VersionExtensions
    {
        /// <summary>
        /// Retrieve version string without revision
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string ToStringWithoutRevision(this Version value)
        {
            if (value == null)
            {
                return "0.0.0";
            }
            return string.Format("{0}.{1}.{2}", value.Major, value.Minor, Math.Max(value.Build, 0));
        }

        /// <summary>
        /// Casting an array to Observable collection
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> value)
        {
            var result = new ObservableCollection<T>();

            foreach (var item in value)
            {
                result.Add(item);
            }

            return result;
        }
    }
}
