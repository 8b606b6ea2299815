// Plays Unity's part for the picture-puzzle windows (Win_*): builds their scene, gives each window the
// buttons its prefab holds, clicks them by name as uGUI would, and stands in for the board, which is not written.
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Stubs
{
    public static class PuzzleScene
    {
        // The scene's games: GameType ID -> its pictures (blank placeholder sprites).
        public static readonly int[] GameIDs = { 1, 2 };
        public const int PicturesPerGame = 3;

        static readonly HashSet<GameObject> wired = new HashSet<GameObject>();
        static Button pendingClick;
        static bool listening;
        static bool running;

        // The picture each BoardStartGame carried, oldest first, since the scene started.
        public static readonly List<Sprite> BoardStarts = new List<Sprite>();

        // A fresh engine and the scene: a UIPuzzleRoot holding Win_MainMenu, a Content with one GameType
        // child (a Board beside it) per game, and the Game object that keeps the selection.
        public static void Start()
        {
            Stop();
            Engine.Reset();
            wired.Clear();
            pendingClick = null;
            BoardStarts.Clear();
            if (!listening)
            {
                // The board would start with this picture; here it is only recorded.
                EventDispatcher.Add(EventName.BoardStartGame, args => BoardStarts.Add((Sprite)args[0]));
                listening = true;
            }
            GameObject root = new GameObject("UIPuzzleRoot");
            root.AddComponent<UIPuzzleRoot>();
            GameObject menu = new GameObject("Win_MainMenu");
            menu.transform.SetParent(root.transform);
            menu.AddComponent<Win_MainMenu>();

            GameObject content = new GameObject("Content");
            content.SetActive(false);
            foreach (int id in GameIDs)
            {
                GameObject go = new GameObject("Game" + id);
                go.transform.SetParent(content.transform);
                GameType type = go.AddComponent<GameType>();
                type.ID = id;
                type.title = "Game " + id;
                type.board = new GameObject("Board").AddComponent<Board>();
                type.board.transform.SetParent(go.transform);
                type.images = new List<Sprite>();
                for (int i = 1; i <= PicturesPerGame; i++)
                    type.images.Add(Resources.Load<Sprite>("Puzzle/Pic" + id + "_" + i));
            }
            content.AddComponent<Content>();
            content.SetActive(true);
            new GameObject("Game").AddComponent<Game>();

            Engine.Frame -= OnFrame;
            Engine.Frame += OnFrame;
            running = true;
            Engine.Tick();
        }

        public static void Stop()
        {
            if (!running) return;
            running = false;
            Engine.Frame -= OnFrame;
        }

        // The board's end (nothing in the code raises it): the game-over window opens over the board.
        public static bool GameOver()
        {
            if (Window("Win_Board") == null) return false;
            UIPuzzleRoot.Load(WindowName.Win_GameOver);
            Engine.Tick();
            return true;
        }

        // Clicks the active button of that name in the next frame, preferring the newest window;
        // "Window/Name" looks in that window only. False if there is none.
        public static bool Press(string name)
        {
            string window = null;
            int slash = name.IndexOf('/');
            if (slash >= 0)
            {
                window = name.Substring(0, slash);
                name = name.Substring(slash + 1);
            }
            Button found = null;
            foreach (GameObject win in Windows())
                if (window == null || win.name == window)
                    foreach (Button b in win.GetComponentsInChildren<Button>(true))
                        if (b.gameObject.name == name && b.gameObject.activeInHierarchy) found = b;
            if (found == null) return false;
            pendingClick = found;
            Engine.Tick();
            return true;
        }

        // One line per open window (bottom first, the top one last) with its buttons (and their pictures), then the selection and the boards started.
        public static string Screen()
        {
            var text = new StringBuilder();
            foreach (GameObject win in Windows())
            {
                var buttons = new List<string>();
                foreach (Button b in win.GetComponentsInChildren<Button>(true))
                    if (b.gameObject.activeInHierarchy) buttons.Add(b.gameObject.name + Host.Picture(b.gameObject));
                text.Append(win.name).Append(": buttons: ").AppendLine(string.Join(" ", buttons));
            }
            text.Append("Game: gameID=").Append(Game.gameID).Append(" image=").AppendLine(Game.image != null ? Game.image.name : "none");
            if (BoardStarts.Count > 0)
                text.Append("board started with ").AppendLine(BoardStarts[BoardStarts.Count - 1].name + " (" + BoardStarts.Count + " starts)");
            return text.ToString();
        }

        // The open windows under the root.
        public static List<GameObject> Windows()
        {
            var list = new List<GameObject>();
            UIPuzzleRoot root = Object.FindObjectOfType(typeof(UIPuzzleRoot)) as UIPuzzleRoot;
            if (root != null)
                foreach (Transform child in root.transform)
                    if (child.gameObject.activeInHierarchy) list.Add(child.gameObject);
            return list;
        }

        public static GameObject Window(string name)
        {
            foreach (GameObject win in Windows())
                if (win.name == name) return win;
            return null;
        }

        static void OnFrame()
        {
            if (pendingClick != null)
            {
                Button b = pendingClick;
                pendingClick = null;
                b.onClick.Invoke();
            }
            UIPuzzleRoot root = Object.FindObjectOfType(typeof(UIPuzzleRoot)) as UIPuzzleRoot;
            if (root == null) return;
            foreach (Transform child in root.transform)
                if (wired.Add(child.gameObject)) Wire(child.gameObject);
        }

        // The buttons each window's prefab holds, wired to the window's own methods. (GetComponent would
        // add a missing script to a placeholder window, so the window's name picks the script.)
        static void Wire(GameObject win)
        {
            if (win.name == WindowName.Win_MainMenu.ToString())
            {
                Win_MainMenu menu = win.GetComponent<Win_MainMenu>();
                foreach (int id in GameIDs)
                {
                    int value = id;
                    AddButton(win, "Game" + id).onClick.AddListener(() => menu.SelectGame(value));
                }
            }
            else if (win.name == WindowName.Win_Board.ToString())
                AddButton(win, "BackGameMenu").onClick.AddListener(win.GetComponent<Win_Board>().BackGameMenu);
            else if (win.name == WindowName.Win_GameOver.ToString())
            {
                Win_GameOver over = win.GetComponent<Win_GameOver>();
                AddButton(win, "Replay").onClick.AddListener(over.Replay);
                AddButton(win, "NextPic").onClick.AddListener(over.NextPic);
                AddButton(win, "BackGameMenu").onClick.AddListener(over.BackGameMenu);
                AddButton(win, "BackMainMenu").onClick.AddListener(over.BackMainMenu);
            }
            else if (win.name == WindowName.Win_GameMenu.ToString() && Content.currentGame != null)
                // The game menu's picture items, one per picture of the game it was opened for.
                for (int i = 0; i < Content.currentGame.images.Count; i++)
                {
                    Button button = AddButton(win, "Image" + (i + 1));
                    UIImageItem item = button.gameObject.AddComponent<UIImageItem>();
                    if (item.image == null) item.image = button.gameObject.AddComponent<Image>();
                    item.SetData(Content.currentGame.images[i]);
                    button.onClick.AddListener(item.SelectImage);
                }
        }

        static Button AddButton(GameObject win, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(win.transform);
            return go.AddComponent<Button>();
        }
    }
}
