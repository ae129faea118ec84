// Stand-in for the Unity engine's scene management (UnityEngine.SceneManagement); scenes are built by the host.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single = 0,
        Additive = 1
    }

    public struct Scene
    {
        readonly int m_buildIndex;
        readonly string m_name;

        internal Scene(int buildIndex, string name)
        {
            m_buildIndex = buildIndex;
            m_name = name;
        }

        public string name
        {
            get { return m_name ?? ""; }
        }

        public int buildIndex
        {
            get { return m_name == null ? -1 : m_buildIndex; }
        }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene()
        {
            return Engine.ActiveScene;
        }

        // Destroys every scene object (Single), then runs the scene's build action.
        // As in Unity the load is not immediate: it is done at the end of the frame (the next frame when
        // called between frames). The host loads at once with Engine.LoadScene.
        public static void LoadScene(int sceneBuildIndex)
        {
            Engine.RequestScene(sceneBuildIndex, null, LoadSceneMode.Single);
        }

        public static void LoadScene(string sceneName)
        {
            Engine.RequestScene(-1, sceneName, LoadSceneMode.Single);
        }
    }
}
