/*
 * Loads the Popup1 scene against a local HTTP server and checks that the fetched game list becomes
 * PopupItem entries, and that nothing appears when no server answers. Requests from the scene
 * reach the server through HttpClient's default proxy.
 */
using System.Net;
using UnityEngine;
using Xunit;

public class QuestListTests
{
    /// <summary>
    /// Clears saved values so the status from one test cannot carry over to the next.
    /// </summary>
    public QuestListTests() => PlayerPrefs.DeleteAll();

    [Fact]
    public void EachGameOfTheListIsShownWithItsIcon()
    {
        // Serves the files in the www folder beside the test binaries on port 5081.
        var server = ListServer.Start("http://*:5081/", Path.Combine(AppContext.BaseDirectory, "www"));
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:5081");
        try
        {
            var item = Host.Load<PopupItem>("Popup1");
            var items = Engine.Find<PopupItem>(true);
            Assert.Equal(("1", "3 games"), (PlayerPrefs.GetString("status"), PlayerPrefs.GetString("message")));
            Assert.Equal(new[] { "Sky Race", "Fruit Match", "Tower Stack" }, items.Select(i => i.NameText.text));
            Assert.All(items, i => Assert.Same(GameObject.Find("Contain").transform, i.transform.parent));
            Assert.Equal(("11", "race", "market://details?id=com.example.sky"), (item.ID, item.Type, item.Link));
            Assert.Equal(("Fly through the rings", "100", "60"), (item.DescriptionText.text, item.PointText.text, item.TimeText.text));
            Assert.Equal((48, 48), (item.IconImage.texture.width, item.IconImage.texture.height));
        }
        finally
        {
            // Stopping in finally frees the port even when an assertion fails.
            server.Stop();
        }
    }

    [Fact]
    public void WithoutTheServerNothingIsCreated()
    {
        // No server listens on 5082, so the list request fails and status stays empty.
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:5082");
        Scenes.Load("Popup1");
        Scenes.Run(1);
        Assert.Empty(Engine.Find<PopupItem>(true));
        Assert.Equal("", PlayerPrefs.GetString("status"));
    }
}
