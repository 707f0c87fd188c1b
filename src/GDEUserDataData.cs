/*
 * The player's record. ModeInfo compares the total stars with unlockStarsNumber to decide whether
 * free mode opens.
 */
namespace GameDataEditor
{
    public class GDEUserDataData
    {
        public string Key;
        public int nowlevel;
        public string nowcar;
        public int money;
        public int unlockStarsNumber;
        public bool isDayTime;
    }
}
