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
            List<string> version10List = version1.Split('.').ToList();
            List<string> version9List = version2.Split('.').ToList();

            int cha = version10List.Count - version9List.Count;
            if(cha < 0)
            {
                for (int i = Math.Abs(cha);i>0;i--)
                {
                    version10List.Add("0");
                }
            }else
            {
                for (int i = Math.Abs(cha); i > 0; i--)
                {
                    version9List.Add("0");
                }
            }

            // Both lists now have equal length, so shorter versions are padded with zeros: "1.2"
            // equals "1.2.0".
            for(int i=0,j= version10List.Count;i<j;i++)
            {
                // Each part must be numeric; "1.2a" makes Convert.ToInt32 throw, and an empty part
                // from "1..2" counts as 0.
                int v10 = Convert.ToInt32(version10List[i]);
                int v9 = Convert.ToInt32(version9List[i]);
                if(v10> v9)
                {
                    return 1;
                }else if (v10 < v9)
                {
                    return -1;
                }
            }

            return 0;
        }
    }
}
