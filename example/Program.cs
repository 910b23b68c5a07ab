// The host's part, as Unity would play it: starts the Home scene, then for each action on the command line runs a few
// frames and prints one line of what the scene shows. Actions: press:KEY[:N] holds a key for N frames, pref:NAME=VALUE
// sets a PlayerPrefs value, METHOD[:ARG] calls that public method on the scene's component that has it.
using System.Collections;
using System.Reflection;
using UnityEngine;

Scenes.Load("Home");
Scenes.Run(2);
Console.WriteLine(Describe());
foreach (string action in args)
{
    string[] part = action.Split(':', 2);
    if (part[0] == "press")
    {
        string[] key = part[1].Split(':');
        var code = Enum.Parse<KeyCode>(key[0]);
        Input.Hold(code);
        Scenes.Run(key.Length > 1 ? int.Parse(key[1]) : 1);
        Input.Release(code);
    }
    else if (part[0] == "pref")
    {
        string[] pref = part[1].Split('=', 2);
        if (int.TryParse(pref[1], out int number)) PlayerPrefs.SetInt(pref[0], number);
        else PlayerPrefs.SetString(pref[0], pref[1]);
    }
    else
    {
        Call(part[0], part.Length > 1 ? part[1] : null);
    }
    Scenes.Run(3);
    Console.WriteLine(action + " -> " + Describe());
}

// As a button or an event would: a component argument is the scene's object of that type, text is converted.
static void Call(string method, string arg)
{
    var target = Engine.Find<MonoBehaviour>(true).First(b => b.GetType().GetMethod(method) != null);
    MethodInfo m = target.GetType().GetMethod(method);
    object[] args = m.GetParameters().Select(p => typeof(Component).IsAssignableFrom(p.ParameterType)
        ? Engine.Find<Component>(true).First(p.ParameterType.IsInstanceOfType)
        : Convert.ChangeType(arg, p.ParameterType)).ToArray();
    if (m.Invoke(target, args) is IEnumerator routine) target.StartCoroutine(routine);
}

static string Describe()
{
    if (Scenes.Current == "Home")
    {
        var home = Engine.Find<HomePage>(true)[0];
        return $"Home: Sound={PlayerPrefs.GetInt("Sound")} icon={home.Sound.sprite.name} paused={AudioListener.pause} " +
            $"quitPopup={home.GetComponent<PopupQuit>().Popup.activeSelf} clicks={SoundController.Ins.Effect.Played.Count} " +
            $"adRequests={string.Join(",", AdMobAndroid.Requested)} adsShown={string.Join(",", AdMobAndroid.Shown)} url={Application.URL}";
    }
    if (Scenes.Current == "Level")
    {
        var game = GameController.Instance;
        var player = game.Player;
        var warning = Engine.Find<WarningScript>(true)[0];
        var score = Engine.Find<TextScore>(true)[0];
        return $"Level: cell=({player.Row},{player.Coll}) at {(Vector2)player.transform.position} life={game.LifeText.text} " +
            $"speed={game.Speed + game.NumSpeed / 3f} state={GameBoard.Instance.GetState()} shield={player.transform.Find("Protect").gameObject.activeSelf} " +
            $"anim={player.PlayerAni.State} footsteps={SoundController.Ins.Step.isPlaying} scale={player.transform.localScale.x} " +
            $"warning={warning.gameObject.activeSelf}:'{warning.View.text}' triggers={warning.GetComponent<Animator>().Triggers} " +
            $"score={score.gameObject.activeInHierarchy}:alpha={score.GetComponent<TextMesh>().color.a:0.0}";
    }
    var items = Engine.Find<PopupItem>(true);
    return $"Popup1: status={PlayerPrefs.GetString("status")} message={PlayerPrefs.GetString("message")} items={items.Length}" + string.Concat(items.Select(i =>
        $"\n  {i.NameText.text} | {i.DescriptionText.text} | {i.PointText.text} | {i.TimeText.text} | icon {i.IconImage.texture?.width}x{i.IconImage.texture?.height} | {i.Link}"));
}
