// The host: does Unity's part. It builds the scenes, runs the frames and passes the
// player's typed commands (see README) to the game.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// Drives the game from typed text commands in place of a real player and engine loop. The
    /// constructor points static engine settings (prefs file, ads server, debug output) at this
    /// host, and Start resets the engine, installs the scene builder and runs the first frame of
    /// "Menu". Each Execute call parses one line, acts on objects found by path through the shared
    /// Engine object list, and then steps one frame. A few commands (wait, show, prefs) return
    /// before that step, as do unknown or malformed commands. The remaining helpers print objects,
    /// components and values in a stable, culture-independent text form.
    /// </summary>
    public class GameHost
    {
        readonly TextWriter output;

        public GameHost(string prefsPath, TextWriter output, string adsServer)
        {
            // Diagnostic text for commands and object dumps goes to this writer.
            this.output = output;
            // These three settings are static, so they must be set before Start builds the first
            // scene, and they stay in effect for anything that runs afterwards.
            PlayerPrefs.FilePath = prefsPath;
            Scenes.AdsServer = adsServer;
            Debug.Out = output;
        }

        /// <summary>Loads the first scene and runs its first frame.</summary>
        public void Start()
        {
            Engine.Reset();
            // The builder has to be installed before LoadScene, because loading asks it to create
            // the scene's objects.
            Engine.SceneBuilder = Scenes.Build;
            Engine.LoadScene("Menu");
            Engine.Step();
        }

        public void Stop() { Engine.Reset(); }

        /// <summary>Runs one typed command, then one frame; false on quit.</summary>
        public bool Execute(string line)
        {
            var words = Split(line);
            // A blank line does nothing and runs no frame.
            if (words.Count == 0) return true;
            string cmd = words[0];
            try
            {
                switch (cmd)
                {
                    case "quit": return false;
                    // Wait has the engine run on its own, so it returns before the single Step
                    // below.
                    case "wait": Engine.Run(F(words[1])); return true;
                    case "send": Send(words); break;
                    // The trigger path comes first, then the object that enters or leaves it.
                    case "enter": case "exit": Trigger(cmd == "enter", words[1], words[2]); break;
                    case "slide": { var s = Need(words[1])?.GetComponent<Slider>(); if (s) s.value = F(words[2]); else output.WriteLine("no slider " + words[1]); break; }
                    case "toggle": { var t = Need(words[1])?.GetComponent<Toggle>(); if (t) t.isOn = words[2] == "true"; else output.WriteLine("no toggle " + words[1]); break; }
                    case "key": Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); break;
                    case "mouse": Input.Mouse(F(words[1]), F(words[2]), words.Count > 3 ? words[3] : "down"); break;
                    case "scroll": Input.SetAxis("Mouse ScrollWheel", F(words[1])); break;
                    case "move": { var go = Need(words[1]); if (go) go.transform.position = new Vector3(F(words[2]), F(words[3]), F(words[4])); break; }
                    // With no path, show prints the whole hierarchy from every root; neither form
                    // advances a frame.
                    case "show": if (words.Count > 1) { var go = Need(words[1]); if (go) Show(go); } else foreach (var r in Roots()) Tree(r.transform, 0); return true;
                    case "prefs": foreach (var p in PlayerPrefs.All()) output.WriteLine(p.Key + " = " + Format(p.Value)); return true;
                    case "load": UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]); break;
                    // Unknown commands report and return without stepping a frame.
                    default: output.WriteLine("unknown command: " + cmd); return true;
                }
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException || ex is ArgumentOutOfRangeException)
            {
                output.WriteLine("bad command: " + line);
                return true;
            }
            Engine.Step();
            return true;
        }

        static List<string> Split(string line)
        {
            var list = new List<string>();
            // A word is either a double-quoted run, given without its quotes, or any run of
            // non-spaces, so send "Canvas/My Button" Click gives three words: send, Canvas/My
            // Button, Click.
            foreach (var part in System.Text.RegularExpressions.Regex.Matches(line.Trim(), "\"([^\"]*)\"|(\\S+)").Cast<System.Text.RegularExpressions.Match>())
                list.Add(part.Groups[1].Success ? part.Groups[1].Value : part.Groups[2].Value);
            return list;
        }

        /// <summary>
        /// The invariant culture makes "1.5" parse the same whatever the machine's locale is.
        /// </summary>
        static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static IEnumerable<GameObject> Roots() { return AllObjects().Where(g => g.transform.parent == null); }
        static IEnumerable<GameObject> AllObjects() { return Engine.AllObjects; }

        /// <summary>An object by its path in the scene ("Canvas/Panel/Button"), or by its name.</summary>
        public static GameObject Find(string path)
        {
            // The path is split at its first slash only, for example "Canvas/Panel/Button" into
            // "Canvas" and "Panel/Button".
            var parts = path.Split(new[] { '/' }, 2);
            // Roots with the wanted name are tried active ones first, because false sorts before
            // true, so an active copy beats an inactive one of the same name.
            foreach (var root in AllObjects().Where(g => g.transform.parent == null && g.name == parts[0]).OrderBy(g => !g.activeInHierarchy))
            {
                if (parts.Length == 1) return root;
                var t = root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            // A bare name with no slash falls back to the first object anywhere with that name; a
            // path with a slash that does not resolve gives null.
            return path.Contains("/") ? null : AllObjects().FirstOrDefault(g => g.name == path);
        }

        GameObject Need(string path)
        {
            var go = Find(path);
            // Callers test the result as a Unity object, so a null return only skips the command
            // after this message.
            if (!go) output.WriteLine("no object " + path);
            return go;
        }

        void Send(List<string> words)
        {
            var go = Need(words[1]);
            if (!go) return;
            // Messages go only to objects that are active in the hierarchy; an inactive target
            // gets this message instead of a silent drop.
            if (!go.activeInHierarchy) { output.WriteLine(words[1] + " is not active"); return; }
            if (words.Count < 4) { go.SendMessage(words[2]); return; }
            go.SendMessage(words[2], Value(go, words[2], words[3]));
        }

        /// <summary>The typed value, as the receiver's parameter type asks.</summary>
        object Value(GameObject go, string method, string text)
        {
            // A leading @ passes the object found at the rest of the text rather than a typed
            // value.
            if (text.StartsWith("@")) return Need(text.Substring(1));
            Type type = null;
            // The first one-parameter method with this name, searched through each component and
            // its base types, settles the type; once it is found, the remaining components are not
            // searched.
            foreach (var c in go.GetComponents<MonoBehaviour>())
                for (var t = c.GetType(); t != null && type == null; t = t.BaseType)
                    type = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(m => m.Name == method && m.GetParameters().Length == 1).Select(m => m.GetParameters()[0].ParameterType).FirstOrDefault();
            if (type == typeof(string)) return text;
            // The literal words true and false become bools even when no receiver is found, unless
            // the parameter is a string.
            if (type == typeof(bool) || text == "true" || text == "false") return text == "true";
            if (type == typeof(float)) return F(text);
            // Integer text becomes an int; for an int parameter, "2.7" goes through F and
            // truncates to 2.
            if (type == typeof(int) || int.TryParse(text, out _)) return int.TryParse(text, out var i) ? i : (int)F(text);
            // With no receiver found, "3" has already become an int above, "3.5" becomes a float
            // here and "abc" stays a string.
            if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var f)) return f;
            return text;
        }

        void Trigger(bool enter, string triggerPath, string otherPath)
        {
            var trigger = Need(triggerPath); var other = Need(otherPath);
            if (!trigger || !other) return;
            // Either side gets a BoxCollider if it has no collider, so the messages always carry a
            // collider.
            var otherCollider = other.GetComponent<Collider>() ?? other.AddComponent<BoxCollider>();
            var triggerCollider = trigger.GetComponent<Collider>() ?? trigger.AddComponent<BoxCollider>();
            string message = enter ? "OnTriggerEnter" : "OnTriggerExit";
            Deliver(trigger, message, otherCollider);
            // Both sides hear the event, each given the other's collider, the way a physics
            // trigger pair does.
            Deliver(other, message, triggerCollider);
            var body = otherCollider.attachedRigidbody;
            // A rigidbody on a parent object also receives the message, since trigger events reach
            // the body's object too.
            if (body && body.gameObject != other) Deliver(body.gameObject, message, triggerCollider);
        }

        static void Deliver(GameObject go, string message, Collider c)
        {
            // DontRequireReceiver lets objects with no handler ignore the message without an
            // error.
            if (go.activeInHierarchy) go.SendMessage(message, c, SendMessageOptions.DontRequireReceiver);
        }

        void Tree(Transform t, int depth)
        {
            // Two spaces per level of depth; "(inactive)" reflects the object's own flag, not its
            // parents'.
            output.WriteLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)"));
            foreach (Transform c in t) Tree(c, depth + 1);
        }

        void Show(GameObject go)
        {
            output.WriteLine(go.name + " active=" + go.activeSelf.ToString().ToLower() + " inHierarchy=" + go.activeInHierarchy.ToString().ToLower());
            foreach (var c in go.GetComponents<Component>())
            {
                if (c is Transform) { output.WriteLine("  Transform position=" + c.transform.position + " children=" + c.transform.childCount); continue; }
                var line = "  " + c.GetType().Name + (c is Behaviour b && !b.enabled ? " (disabled)" : "");
                output.WriteLine(line);
                foreach (var f in Serialization.Fields(c.GetType()))
                    output.WriteLine("    " + f.Name + " = " + Format(f.GetValue(c)));
                foreach (var p in ShownProperties(c)) output.WriteLine("    " + p.Key + " = " + p.Value);
            }
            // Passing true includes inactive children, so texts on hidden panels are listed and
            // marked "(hidden)".
            foreach (var text in go.GetComponentsInChildren<Text>(true))
                if (text.gameObject != go) output.WriteLine("  text " + Path(text.transform, go.transform) + " = \"" + text.text + "\"" + (text.gameObject.activeInHierarchy ? "" : " (hidden)"));
        }

        static IEnumerable<KeyValuePair<string, string>> ShownProperties(Component c)
        {
            if (c is Image img) yield return new KeyValuePair<string, string>("fillAmount", Format(img.fillAmount));
            if (c is Slider s) yield return new KeyValuePair<string, string>("value", Format(s.value));
            if (c is Toggle t) yield return new KeyValuePair<string, string>("isOn", Format(t.isOn));
            if (c is Animator a) yield return new KeyValuePair<string, string>("state", a.CurrentState);
            if (c is Animation an) yield return new KeyValuePair<string, string>("playing", an.CurrentClip);
            if (c is AudioSource au) yield return new KeyValuePair<string, string>("isPlaying", Format(au.isPlaying));
        }

        static string Path(Transform t, Transform root)
        {
            var names = new List<string>();
            // Names are collected upward and inserted at the front, which gives a path relative to
            // root with root itself left out.
            for (; t != null && t != root; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }

        static string Format(object v)
        {
            switch (v)
            {
                case null: return "null";
                // A destroyed Unity object tests false and prints "null" like a real null.
                case UnityEngine.Object o: return o ? o.name : "null";
                case string s: return "\"" + s + "\"";
                case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
                case bool b: return b ? "true" : "false";
                // Lists show at most twelve items, followed by ", ..." when there are more.
                case System.Collections.IList list: return "[" + string.Join(", ", list.Cast<object>().Take(12).Select(Format)) + (list.Count > 12 ? ", ..." : "") + "]";
                default:
                    var t = v.GetType();
                    if (t.IsPrimitive || t.IsEnum || t.Namespace == "UnityEngine") return Convert.ToString(v, CultureInfo.InvariantCulture);
                    // Other objects show their first six serialized fields, each formatted by this
                    // same method.
                    return "{" + string.Join(", ", Serialization.Fields(t).Take(6).Select(f => f.Name + "=" + Format(f.GetValue(v)))) + "}";
            }
        }
    }
}
