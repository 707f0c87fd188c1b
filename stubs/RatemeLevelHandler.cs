// Stand-in for the store-rating prompt (WelbeVel.Rateme): no prompt is shown; the level's callback
// is called at once.
using System;

namespace WelbeVel.Rateme
{
    public class RatemeLevelHandler
    {
        static RatemeLevelHandler instance = new RatemeLevelHandler();

        public static RatemeLevelHandler GetInstance() { return instance; }

        public void CompleteLevel(string level, Action onComplete) { onComplete(); }
    }
}
