// Scene built in code as its scene file would hold it.
using UnityEngine;

namespace Play
{
    public static class MenuScene
    {
        public static void Build()
        {
        }
    }
}
