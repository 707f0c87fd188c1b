/*
 * A car record from the game data, holding its key, an unlocked flag and a money amount.
 */
namespace GameDataEditor
{
    public class GDECarData
    {
        public string Key;
        public bool isunlcok;
        public int money;
    }
}
