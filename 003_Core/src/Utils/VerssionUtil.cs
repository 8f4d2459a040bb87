/*
 * Compares two dotted version strings segment by segment as integers and returns 1, 0 or -1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core.Utils
{
    public class VerssionUtil
    {
        // version1 大于 version2 返回1， 相等返回0，小于返回-1
        public static int CompareVersion(string version1, string version2)
        {
            List<string> version1List = version1.Split('.').ToList();
            List<string> version2List = version2.Split('.').ToList();

            // Pads the shorter list with "0" segments so that "1.2" and "1.2.0" compare equal.
            int cha = version1List.Count - version2List.Count;
            if(cha < 0)
            {
                for (int i = Math.Abs(cha);i>0;i--)
                {
                    version1List.Add("0");
                }
            }else
            {
                for (int i = Math.Abs(cha); i > 0; i--)
                {
                    version2List.Add("0");
                }
            }

            for(int i=0,j= version1List.Count;i<j;i++)
            {
                // Segments compare as numbers, so "1.10" is greater than "1.9", and the first
                // segment that differs decides the result. A non-numeric segment makes
                // Convert.ToInt32 throw a FormatException.
                int v1 = Convert.ToInt32(version1List[i]);
                int v2 = Convert.ToInt32(version2List[i]);
                if(v1> v2)
                {
                    return 1;
                }else if (v1 < v2)
                {
                    return -1;
                }
            }

            return 0;
        }
    }
}
