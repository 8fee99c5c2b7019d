// Unity エンジンの代役 (stand-in): 名前で登録されたシーンを読み込む
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static Scene active;
        static string loading;

        // 代役だけのメンバー: Unity のビルド設定の代わりに、シーンを組み立てる処理を名前で登録する
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static Scene GetActiveScene()
        {
            return active;
        }

        // フレームの中で読み込んだシーンはフレームの終わりに入れ替わる
        public static void LoadScene(string sceneName)
        {
            // Outside a frame the scene is built at once, whereas Unity's LoadScene finishes only
            // in a later frame.
            loading = sceneName;
            if (!Engine.inFrame)
            {
                FinishLoading();
            }
        }

        internal static void FinishLoading()
        {
            if (loading == null)
            {
                return;
            }
            Action build = scenes[loading];
            active = new Scene { name = loading };
            loading = null;
            Engine.Clear();
            build();
        }
    }
}
