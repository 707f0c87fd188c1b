/*
 * A level record. Scenes builds one stop per peopleCount entry, and ModeInfo sums nowStars over
 * all levels.
 */
using System.Collections.Generic;

namespace GameDataEditor
{
    public class GDELevelDataData
    {
        public string Key;
        public float Time;
        public float g1st;
        public float g2st;
        public float g3st;
        public List<int> peopleCount;
        public int nowStars;
        public int money;
        public bool isunlcok;
    }
}
