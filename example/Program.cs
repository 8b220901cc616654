// The host's part (Unity's job): starts the game server stand-in, makes the first scene's objects,
// runs frames, prints the log and turns typed lines into the player's input.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Facebook.Unity;
using GameServer;
using UnityEngine;

/// <summary>
/// A typed command runs on the same thread as the frames, between two Host.RunFrame calls and never
/// during one.
/// </summary>
public static class Program
{
    // Each scene's objects, as the scene file would hold them.
    static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>
    {
        { SceneRegistry.Intro, () => new GameObject("Intro").AddComponent<IntroScene>() },
        { SceneRegistry.Game, () => new GameObject("Game").AddComponent<SlotsGameManager>() },
        { SceneRegistry.Dev, () => new GameObject("ResultsFaker").AddComponent<ResultsFaker>() },
        { SceneRegistry.Lobby, () => new GameObject("AtomObject").AddComponent<FreeChargeManager>() },
    };

    // One line a command: the key or tap the player gives, or the one public method a game button calls.
    static readonly Dictionary<string, Action<string[]>> Commands = new Dictionary<string, Action<string[]>>
    {
        { "key", a => Host.PressKey(a.Skip(1).SelectMany(k => k.Split('+')).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray()) },
        { "tap", a => Tap(a[1]) },
        { "play", a => SlotSceneManager.Instance.LoadScene(PELDERIXSceneType.Game) },
        { "offline", a => Application.internetReachability = a.Length > 1 && a[1] == "off" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable },
        { "login guest", a => UnityEngine.Object.FindObjectOfType<IntroScene>().Login(GlobalSlot.PELDERIX.AuthTypes.Guest) },
        { "login facebook", a => UnityEngine.Object.FindObjectOfType<IntroScene>().Login(GlobalSlot.PELDERIX.AuthTypes.Facebook) },
        { "login google", a => UnityEngine.Object.FindObjectOfType<IntroScene>().Login(GlobalSlot.PELDERIX.AuthTypes.Google) },
        { "link", a => SlotAuthManager.Instance.AccountLink(GlobalSlot.PELDERIX.AuthTypes.Facebook, a.Length > 1 && a[1] == "force") },
        { "logout", a => SlotAuthManager.Instance.Logout() },
        { "webview close", a => HSPUiLauncher.GetInstance().Close() },
        { "certify", a => { HSPUtil.Certified = true; HSPUiLauncher.GetInstance().Close(); } },
        { "decline", a => HSPUtil.AgreesToTerms = false },
        { "cancel", a => { FB.CancelNextDialog = FB.IsLoggedIn; FB.CancelNextLogin = !FB.IsLoggedIn; } },
        { "friends", a => FBWrapper.LoadFriends(FBWrapper.ImageTypes.Normal, l => l.ForEach(f => Debug.Log("Friend " + f))) },
        { "invitable", a => FBWrapper.LoadInvitableFriends(FBWrapper.ImageTypes.Normal, l => l.ForEach(f => Debug.Log("Invitable " + f))) },
        { "locale", a => FBWrapper.LoadUserLocale(c => Debug.Log("Locale " + FBWrapper.Locale)) },
        { "share", a => FBWrapper.FeedShare((FBWrapper.FeedTypes)Enum.Parse(typeof(FBWrapper.FeedTypes), a[1], true), c => Debug.Log("Share answered " + c)) },
        { "invite", a => FBWrapper.AppRequest(FBWrapper.AppRequestTypes.Invite, a.Skip(1).ToList(), c => Debug.Log("Invite answered " + c)) },
        { "gift", a => FBWrapper.AppRequest(FBWrapper.AppRequestTypes.SendGift, a.Skip(1).ToList(), c => Debug.Log("Gift answered " + c)) },
        { "spin", a => UnityEngine.Object.FindObjectOfType<SlotsGameManager>().Spin() },
        { "shop", a => PELDERIXPurchaseManager.Instance.LoadProducts(GlobalSlot.PELDERIX.PurchaseTypes.Shop, c => PELDERIXPurchaseManager.Instance.Shop.ShopProducts.ForEach(p => Debug.Log(string.Format("Shop {0}: {1} coins, {2}", p.ProductId, p.TotalCoin, p.PriceWithSymbol)))) },
        { "buy", a => { if (PELDERIXPurchaseManager.Instance.GetStoreProduct(a[1]) == null) { Console.WriteLine("! no product " + a[1]); } else { PELDERIXPurchaseManager.Instance.Purchase(a[1], GlobalSlot.PELDERIX.PurchaseTypes.Shop, c => Debug.Log("Purchase answered " + c)); } } },
        { "freecharge", a => FreeChargeManager.Instance.OpenFreeChargeView() },
        { "video", a => AtomObject.Instance.FinishVideo() },
        { "close", a => AtomObject.Instance.Close() },
        { "push", a => HSPUtilWrapper.SetEnablePushReception(a[1] == "on", c => Debug.Log("Push answered " + c)) },
        { "adpush", a => HSPUtilWrapper.SetEnableAdPushReception(a[1] == "on", c => Debug.Log("Ad push answered " + c)) },
        { "terms", a => HSPUtilWrapper.OpenUrlWithWebView(HSPUtilWrapper.GetUrl(HSPUtilWrapper.URLs.TermsOfUse)) },
        { "cs", a => HSPUtilWrapper.OpenCSCenter() },
    };

    public static void Main(string[] args)
    {
        // The server starts before any scene exists, and its URL is put in the GAME_SERVER_URL
        // environment variable before the first scene object is created.
        var server = GameServerHost.Start();
        Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
        Console.WriteLine("Game server stand-in on " + server.Url);
        // Four coin products, each given as an id, a title, a price text and a currency, are
        // registered with HSPPayment before the first scene is made.
        HSPPayment.AddProduct("coins.1", "1M Coins", "$1.99", "USD"); HSPPayment.AddProduct("coins.2", "3.3M Coins", "$4.99", "USD");
        HSPPayment.AddProduct("coins.3", "8.4M Coins", "$9.99", "USD"); HSPPayment.AddProduct("coins.4", "19.5M Coins", "$19.99", "USD");
        // Scene loads raised later through Host.SceneLoading also reach MakeScene; the first scene
        // is made by the direct call below.
        Host.SceneLoading += MakeScene;
        // The first command-line argument names the starting scene, and Intro is used when there
        // is none; a name with no entry in Scenes is printed and builds nothing.
        MakeScene(args.Length > 0 ? args[0] : SceneRegistry.Intro);

        var lines = new BlockingCollection<string>();
        // The reader thread blocks on Console.ReadLine, so frames keep running while no one types.
        // At end of input it queues quit so the loop ends, and IsBackground lets the process exit
        // while the thread still waits.
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) { lines.Add(l); } lines.Add("quit"); }) { IsBackground = true }.Start();
        while (true)
        {
            Host.RunFrame();
            string line;
            // The wait of up to 16 ms paces the loop: with no input it runs about 60 frames a
            // second, and a queued line is taken at once.
            if (!lines.TryTake(out line, 16))
            {
                continue;
            }
            // Empty entries are dropped, so "  spin   " gives one word and a blank line is skipped
            // below.
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            // quit is checked before the table, so it works although Commands has no quit entry.
            if (words[0] == "quit")
            {
                break;
            }
            Action<string[]> command;
            // The first word is tried alone, then the first two words joined. "login guest" misses
            // on "login" and matches on "login guest". Either way the command gets every word, so
            // for "link force" a[1] is "force".
            if (Commands.TryGetValue(words[0], out command) || Commands.TryGetValue(string.Join(" ", words.Take(2)), out command))
            {
                // A failing command, such as a bad key name or a missing argument word (index out
                // of range), prints its message and the loop goes on.
                try { command(words); } catch (Exception e) { Console.WriteLine("! " + e.Message); }
            }
            else
            {
                // An unmatched line prints every command key.
                Console.WriteLine("? commands: " + string.Join(", ", Commands.Keys));
            }
        }
        // Reached only through quit, whether typed or queued at end of input.
        server.Stop();
    }

    /// <summary>
    /// Prints every requested name, then runs that name's builder from Scenes, which creates the
    /// scene's GameObject and adds its component.
    /// </summary>
    static void MakeScene(string name)
    {
        Action make;
        Console.WriteLine("Scene " + name);
        if (Scenes.TryGetValue(name, out make))
        {
            make();
        }
    }

    // Taps the UIButton on the active GameObject of that name, as NGUI does on a click.
    static void Tap(string name)
    {
        // Unity's GameObject.Find returns only active objects, so a button on an inactive object
        // is reported as missing.
        GameObject target = GameObject.Find(name);
        if (target == null || target.GetComponent<UIButton>() == null)
        {
            Console.WriteLine("! no button " + name);
            return;
        }
        // Runs the button's onClick delegate list directly and bypasses input handling.
        EventDelegate.Execute(target.GetComponent<UIButton>().onClick);
    }
}
