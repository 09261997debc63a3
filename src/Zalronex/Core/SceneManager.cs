/*
 * Keeps a global scene loaded additively and switches one other scene beside it through a request
 * state machine. LoadScene records a SceneLoadRequest and unloads the active scene, and Unity's
 * scene events drive the rest. HandleSceneUnloaded starts the additive load, HandleSceneLoaded
 * schedules activation, and HandleActiveSceneChanged clears the request and runs its callback.
 * Only one request is kept, so a new LoadScene replaces any request still in progress. Each scene
 * load also hides the loading screen after half a second, unless the game controller reports a
 * level switch in progress.
 */
namespace Zalronex.Core
{
    using System;
    using UnityEngine;
    using UnityEngine.SceneManagement;
    using UnitySceneManager = UnityEngine.SceneManagement.SceneManager;

    public struct SceneLoadRequest
    {
        public string SceneName;
        public Action<string> Callback;
        public ESceneLoadRequestState State;

        public void Clear()
        {
            SceneName = string.Empty;
            Callback = null;
            State = ESceneLoadRequestState.None;
        }
    }

    public class SceneManager : Singleton<SceneManager>
    {
        [SerializeField]
        string m_GlobalSceneName;

        Scene m_GlobalScene;
        SceneLoadRequest m_LoadRequest;

        /// <summary>
        /// Needs no instance, and does nothing when the scene is already loaded.
        /// </summary>
        public static void Initialize(string globalSceneName)
        {
            var globalScene = UnitySceneManager.GetSceneByName(globalSceneName);
            if (!globalScene.isLoaded)
            {
                UnitySceneManager.LoadScene(globalSceneName, LoadSceneMode.Additive);
            }
        }

        protected override void Awake()
        {
            if (string.IsNullOrEmpty(m_GlobalSceneName))
            {
                // Thrown before base.Awake, so base.Awake and the event subscriptions below never
                // run.
                throw new Exception("GlobalSceneName needed");
            }

            base.Awake();
            UnitySceneManager.sceneLoaded += HandleSceneLoaded;
            UnitySceneManager.sceneUnloaded += HandleSceneUnloaded;
            UnitySceneManager.activeSceneChanged += HandleActiveSceneChanged;
        }

        void Start()
        {
            m_GlobalScene = UnitySceneManager.GetSceneByName(m_GlobalSceneName);
            // Until HandleSceneLoaded stores the loaded scene, m_GlobalScene holds a handle to an
            // unloaded scene.
            if (!m_GlobalScene.isLoaded)
            {
                UnitySceneManager.LoadScene(m_GlobalSceneName, LoadSceneMode.Additive);
            }
        }

        public void LoadScene(string sceneName, Action<string> callback = null, bool force = false)
        {
            var activeScene = UnitySceneManager.GetActiveScene();
            
            // A target that is already active completes at once unless force is set. With force,
            // the scene is unloaded and loaded again.
            if(activeScene.name == sceneName && !force)
            {
                callback.SafeInvoke(sceneName);
                return;
            }

            m_LoadRequest = new SceneLoadRequest()
            {
                SceneName = sceneName,
                Callback = callback,
                State = ESceneLoadRequestState.WaitingForLoad
            };

            // The active scene is unloaded only if it is not the global scene; the next scene
            // loads in HandleSceneUnloaded after that unload, or at once with nothing to unload.
            if (activeScene.name != m_GlobalSceneName)
            {
                // The global scene is made active first, so the old scene is no longer the active
                // one when its unload starts.
                UnitySceneManager.SetActiveScene(m_GlobalScene);
                UnitySceneManager.UnloadSceneAsync(activeScene);
            }
            else
            {
                UnitySceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
            }
        }

        void HandleSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            if(scene.name == m_GlobalSceneName)
            {
                m_GlobalScene = scene;
            }

            // Activation waits one frame after loading, then HandleActiveSceneChanged completes the
            // request.
            if (m_LoadRequest.SceneName == scene.name && m_LoadRequest.State == ESceneLoadRequestState.WaitingForLoad)
            {
                m_LoadRequest.State = ESceneLoadRequestState.WaitingForActivation;
                this.InvokeNextFrame(() => { UnitySceneManager.SetActiveScene(scene); });
            }

            Debug.Log(Zalronex.HexTactics.View.GlobalGameController.GetInstance().m_LevelSwitchInProgress);
            if (!Zalronex.HexTactics.View.GlobalGameController.GetInstance().m_LevelSwitchInProgress)
            {
                TimerManager.GetInstance().SetTimer(0.5f, () =>
                {
                    Zalronex.HexTactics.View.HTUIManager.GetHTInstance().HideLoadingScreen(null);
                });
            }
        }

        void HandleSceneUnloaded(Scene scene)
        {
            if (m_LoadRequest.State == ESceneLoadRequestState.WaitingForLoad)
            {
                 // Any scene unload while a request waits for load triggers this, one frame later.
                 // m_LoadRequest is read when the lambda runs, so a newer request's scene is the
                 // one loaded.
                 this.InvokeNextFrame(() => { UnitySceneManager.LoadSceneAsync(m_LoadRequest.SceneName, LoadSceneMode.Additive); });
            }
        }

        void HandleActiveSceneChanged(Scene prev, Scene current)
        {
            if (m_LoadRequest.SceneName == current.name && m_LoadRequest.State == ESceneLoadRequestState.WaitingForActivation)
            {
                var callback = m_LoadRequest.Callback;
                // The request is cleared before the callback runs, so a callback that starts
                // another LoadScene keeps its new request.
                m_LoadRequest.Clear();
                callback.SafeInvoke(current.name);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The scene events are static, so they are removed here, or they would keep calling
            // this destroyed instance.
            UnitySceneManager.sceneLoaded -= HandleSceneLoaded;
            UnitySceneManager.sceneUnloaded -= HandleSceneUnloaded;
            UnitySceneManager.activeSceneChanged -= HandleActiveSceneChanged;
        }
    }
}
