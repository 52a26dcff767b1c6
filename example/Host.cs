// The host's part, which Unity plays on a device: it loads the scene "GamePlay", runs frames and
// passes on what the player does, one command a line. The game's rules stay in the scripts.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class Host
{
    const BindingFlags Members = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    float frameTime = 0.02f;

    /// <summary>Stores what the level-selection scene would store, then loads the game.</summary>
    public Host(int car, int level)
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        PlayerPrefs.SetInt("car", car);
        PlayerPrefs.SetInt("CurrentLevel", level);
        SceneManager.Register("GamePlay", GameScene.Build);
        Application.LoadLevel("GamePlay");
    }

    public void Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    break;
                case "wait":
                    for (int n = (int)Math.Ceiling(Number(w[1]) / frameTime - 1e-4); n > 0; n--)
                    {
                        Engine.RunFrame(frameTime);
                    }
                    break;
                case "frame":
                    frameTime = Number(w[1]);
                    break;
                case "key":
                    Engine.PressKey(Enum.Parse<KeyCode>(w[1]));
                    break;
                case "axis":
                    Engine.HoldAxis(w[1], Number(w[2]));
                    break;
                case "tilt":
                    Engine.SetTilt(Number(w[1]));
                    break;
                case "move":
                    var truck = Find("Player");
                    truck.transform.position = new Vector3(Number(w[1]), Number(w[2]), Number(w[3]));
                    truck.transform.rotation = Quaternion.Euler(0f, Number(w[4]), 0f);
                    truck.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    break;
                case "enter":
                case "exit":
                    var other = Find(w[1]);
                    string message = w[0] == "enter" ? "OnTriggerEnter" : "OnTriggerExit";
                    Find("Player").SendMessage(message, other.GetComponent<Collider>());
                    other.SendMessage(message, Find("Player").GetComponent<Collider>());
                    break;
                case "hit":
                    var velocity = new Vector3(0f, 0f, Number(w[1]));
                    Find("Player").SendMessage("OnCollisionEnter", new Collision(Find(w[2]), velocity));
                    Find(w[2]).SendMessage("OnCollisionEnter", new Collision(Find("Player"), velocity));
                    break;
                case "press":
                    Press(Find(w[1]), w[2], w.Skip(3).ToArray());
                    break;
                case "set":
                    var (target, member) = Resolve(w[1]);
                    if (member is FieldInfo f)
                    {
                        f.SetValue(target, Parse(w[2], f.FieldType));
                    }
                    else
                    {
                        ((PropertyInfo)member).SetValue(target, Parse(w[2], ((PropertyInfo)member).PropertyType));
                    }
                    break;
                case "get":
                    Console.WriteLine(w[1] + " = " + Get(w[1]));
                    break;
                case "show":
                    Show();
                    break;
                default:
                    throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e)
        {
            Console.WriteLine("error: " + line + ": " + (e is TargetInvocationException ? e.InnerException : e).Message);
        }
    }

    /// <summary>An object by name, active ones first; Player is the truck.</summary>
    static GameObject Find(string name)
    {
        if (name == "Player")
        {
            return GameObject.FindGameObjectsWithTag("Player").FirstOrDefault() ?? throw new ArgumentException("no truck in the scene");
        }
        return Engine.Objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name) ?? throw new ArgumentException("no object named " + name);
    }

    static void Press(GameObject go, string method, string[] args)
    {
        foreach (var c in go.GetComponents<Component>())
        {
            var m = c.GetType().GetMethods(Members & ~BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m != null)
            {
                var p = m.GetParameters();
                if (m.Invoke(c, args.Select((a, i) => Parse(a, p[i].ParameterType)).ToArray()) is IEnumerator routine)
                {
                    ((MonoBehaviour)c).StartCoroutine(routine);
                }
                return;
            }
        }
        throw new ArgumentException(go.name + " has no " + method + " with " + args.Length + " arguments");
    }

    static object Parse(string s, Type type)
    {
        if (type == typeof(string))
        {
            return s;
        }
        if (type == typeof(bool))
        {
            return bool.Parse(s);
        }
        if (type == typeof(Vector3))
        {
            var v = s.Split(',').Select(Number).ToArray();
            return new Vector3(v[0], v[1], v[2]);
        }
        if (type.IsPrimitive)
        {
            return Convert.ChangeType(Number(s), type);
        }
        if (type.IsArray)
        {
            var array = Array.CreateInstance(type.GetElementType(), 1);
            array.SetValue(Parse(s, type.GetElementType()), 0);
            return array;
        }
        var go = Find(s);
        return type == typeof(GameObject) ? go : go.GetComponent(type) ?? throw new ArgumentException(s + " has no " + type.Name);
    }

    static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>NAME.Component.member: the object that holds the last member, and that member.</summary>
    static (object, MemberInfo) Resolve(string path)
    {
        var parts = path.Split('.');
        if (parts.Length < 3)
        {
            throw new ArgumentException("give NAME.Component.member");
        }
        object target = Find(parts[0]).GetComponent(parts[1]) ?? throw new ArgumentException(parts[0] + " has no " + parts[1]);
        foreach (var name in parts.Skip(2).SkipLast(1))
        {
            target = Value(target, Member(target.GetType(), name));
        }
        return (target, Member(target.GetType(), parts[^1]));
    }

    static MemberInfo Member(Type type, string name)
    {
        for (var t = type; t != null; t = t.BaseType)
        {
            var m = t.GetMember(name, Members).FirstOrDefault(x => x is FieldInfo || x is PropertyInfo);
            if (m != null)
            {
                return m;
            }
        }
        throw new ArgumentException(type.Name + " has no " + name);
    }

    static object Value(object target, MemberInfo member) =>
        member is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)member).GetValue(target);

    static string Get(string path)
    {
        if (!path.Contains('.'))
        {
            var go = Engine.Objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == path);
            return go == null ? "missing" : go.activeInHierarchy ? "active" : "inactive";
        }
        var (target, member) = Resolve(path);
        var v = Value(target, member);
        return v is IEnumerable list && !(v is string) ? string.Join(", ", list.Cast<object>()) : v == null || v is Object o && !o ? "null" : Convert.ToString(v);
    }

    static void Show()
    {
        var game = (GamePlay)Object.FindObjectOfType(typeof(GamePlay));
        if (game)
        {
            Console.WriteLine("panels: " + string.Join(" ", Enumerable.Range(0, game.UI.Length).Where(i => game.UI[i] && game.UI[i].activeSelf)));
        }
        foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
        {
            if (go.GetComponent<Text>() is Text text && text.enabled)
            {
                Console.WriteLine(go.name + ": " + text.text);
            }
            if (go.GetComponent<Slider>() is Slider slider)
            {
                Console.WriteLine(go.name + ": " + slider.value);
            }
        }
        Console.WriteLine("time left: " + timer.timeLeft);
    }
}
