using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The typed commands: wait SECONDS, tap NAME, key NAME, gui LABEL, show, and in scene samples
    /// the ads calls.
    /// </summary>
    public static class Commands
    {
        public static void Execute(string line)
        {
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return;
            var space = line.IndexOf(' ');
            var verb = space < 0 ? line : line.Substring(0, space);
            var arg = space < 0 ? "" : line.Substring(space + 1).Trim();
            switch (verb)
            {
                case "wait":
                    if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) Engine.RunSeconds(seconds);
                    else Engine.Print("usage: wait SECONDS");
                    break;
                case "tap":
                    if (!Engine.Tap(arg)) Engine.Print("no active button " + arg);
                    break;
                case "key":
                    if (Enum.TryParse<KeyCode>(arg, true, out var key)) { Engine.PressKey(key); Engine.Frame(); }
                    else Engine.Print("unknown key " + arg);
                    break;
                case "gui":
                    Engine.ClickGui(arg);
                    Engine.Frame();
                    break;
                case "show":
                    Engine.Output?.Invoke(Show());
                    break;
                case "ads":
                    AdsCommands.Execute(arg);
                    break;
                default:
                    Engine.Print("unknown command " + verb + " (wait, tap, key, gui, show, ads)");
                    break;
            }
        }

        /// <summary>What a player would see: each active object with what its components show.</summary>
        public static string Show()
        {
            var sb = new StringBuilder();
            sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "== time {0:0.##} s, timeScale {1}", Time.time, Time.timeScale));
            foreach (var root in Engine.RootObjects()) Describe(root, 0, sb);
            foreach (var gui in GUI.LastPass) sb.AppendLine("GUI " + gui);
            return sb.ToString().TrimEnd();
        }

        static string F(float f) => f.ToString("0.##", CultureInfo.InvariantCulture);

        static void Describe(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return;
            var parts = new StringBuilder(new string(' ', depth * 2) + go.name);
            if (go.transform is RectTransform rect)
            {
                if (rect.anchoredPosition != Vector2.zero) parts.Append(" at " + rect.anchoredPosition);
            }
            else
            {
                var position = go.transform.position;
                parts.Append(" at " + (position.z == 0 ? ((Vector2)position).ToString() : position.ToString()));
                if (go.transform.localScale != Vector3.one) parts.Append(" scale=" + go.transform.localScale);
                var angles = go.transform.eulerAngles;
                if (angles.magnitude > 0.01f) parts.Append(" rot=" + angles);
            }
            foreach (var c in go.GetComponents<Component>())
            {
                switch (c)
                {
                    case Text t: parts.Append(" text=\"" + t.text + "\""); break;
                    case Slider s: parts.Append(" slider=" + F(s.value) + "/" + F(s.maxValue)); break;
                    case Button b: parts.Append(b.interactable ? " [button]" : " [button, not interactable]"); break;
                    case Image i:
                        parts.Append(i.enabled ? " image" : " image(hidden)");
                        if (i.fillAmount < 1) parts.Append(" fill=" + F(i.fillAmount));
                        if (i.color.a < 1) parts.Append(" alpha=" + F(i.color.a));
                        if (i.sprite != null) parts.Append(" sprite=" + i.sprite.texture.width + "x" + i.sprite.texture.height);
                        break;
                    case CanvasGroup g: parts.Append(" alpha=" + F(g.alpha)); break;
                    case Camera cam: parts.Append(" size=" + F(cam.orthographicSize)); break;
                    case SkeletonAnimation sa:
                        parts.Append(" anim=" + (sa.AnimationName ?? "-"));
                        if (sa.skeleton.Skin != "default") parts.Append(" skin=" + sa.skeleton.Skin);
                        if (sa.timeScale != 1) parts.Append(" speed=" + F(sa.timeScale));
                        if (sa.skeleton.GetColor().a < 1 || sa.skeleton.GetColor().g < 1) parts.Append(" color=" + sa.skeleton.GetColor());
                        break;
                    case EnemyController e: parts.Append(" hp=" + e.hp + (e.isDead ? " dead" : "")); break;
                    case PlayerController p: parts.Append(" HP=" + p.HP); break;
                    case Renderer r when r.materials.Length > 0: parts.Append(" offset=" + r.materials[0].GetTextureOffset("_MainTex")); break;
                }
            }
            sb.AppendLine(parts.ToString());
            foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, sb);
        }
    }
}
