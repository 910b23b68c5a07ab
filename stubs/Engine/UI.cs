// Stand-in for Unity's UI (UnityEngine.UI): the images and texts that the game's scripts fill.
namespace UnityEngine.UI;

public class Image : Behaviour { public Sprite sprite; }
public class Text : Behaviour { public string text; }
public class RawImage : Behaviour { public Texture2D texture; }
