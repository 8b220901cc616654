/*
 * Runs one machine. LoadingComplete makes the backdrop and window and asks the server for slot
 * info. OnSlotInfo copies that info into SlotData, sets the default bet, builds reels, spin curves
 * and window symbols, and hands them to a SpinManager. Spin starts the reels and asks for stops.
 * OnSpinResult updates the balance, tells SpinResultVerifier which symbols should show, and sends
 * the reels to the stops. Update must keep calling UpdateSpinEvents; until slot info arrives
 * _spinManager is null and nothing spins.
 */
using System.Collections.Generic;
using System.Linq;
using Slot;
using UnityEngine;

/// <summary>
/// The machine scene: loads the slot info, builds the reels, symbols and spin curves from it, and
/// spins the reels to the stops the server sends.
/// </summary>
public class SlotsGameManager : SlotsSceneManager
{
	private Window _window;
	private ReelSetManager _reelSetManager;
	private SpinManager _spinManager;
	private Reel[] _reels;
	/// <summary>
	/// Indexed [reel][slot], with each reel holding its window rows plus buffers. It is passed by
	/// ref so the spin manager can rearrange or replace it.
	/// </summary>
	private Symbol[][] _windowSymbols;
	/// <summary>
	/// Each reel's strip of symbol names from reel set 0; stops index into these.
	/// </summary>
	private string[][] _strips;
	/// <summary>
	/// Null from the start of a spin until the reply arrives; Spin reads this to decide whether a
	/// quick stop can be sent at once.
	/// </summary>
	private int[] _stops;
	/// <summary>
	/// Allocated in OnSlotInfo and never set in this class, so every entry stays false.
	/// </summary>
	private bool[] _anticipation;
	/// <summary>
	/// Set by the second press of a spin, so later presses do nothing until the next spin starts.
	/// </summary>
	private bool _quickStop;

	public MeshRenderer Backdrop { get; private set; }
	public bool BackdropTextureReceived { get; private set; }
	public Reel[] Reels { get { return _reels; } }

	protected override void LoadingComplete()
	{
		_sceneType = SlotSceneType.Machine;
		// The backdrop and window must exist before OnSlotInfo, which sets the backdrop's texture
		// and builds the reels on the window's GameObject.
		Backdrop = new GameObject("Backdrop").AddComponent<MeshRenderer>();
		Backdrop.transform.parent = transform;
		_window = new GameObject("Window").AddComponent<Window>();
		_window.transform.parent = transform;

		Debug.Log("Loading slot info");
		NetworkController.Instance.Send(new NET_GetSlotInfo_C2S(), OnSlotInfo);
	}

	protected override void DownloadsComplete()
	{
	}

	protected override void CheckAppEntryEvents()
	{
	}

	/// <summary>
	/// The spin button: starts a spin and asks the server for its stops; pressed again while the
	/// reels spin, it quick-stops them.
	/// </summary>
	public void Spin()
	{
		// Before slot info arrives there is no spin manager, so presses are ignored.
		if (_spinManager == null)
		{
			return;
		}
		// A new spin starts only from STOPPED or ADJUST_SYMBOLS; any other state means the reels
		// are moving.
		if (_spinManager.SpinningState == SpinManager.SpinState.STOPPED || _spinManager.SpinningState == SpinManager.SpinState.ADJUST_SYMBOLS)
		{
			_stops = null;
			_quickStop = false;
			_spinManager.StartSpinning(SpinManager.SpinType.NORMAL);
			Debug.Log("Reels started");
			// The stops come back in OnSpinResult, or OnSpinError handles a failed request.
			NetworkController.Instance.Send(new NET_Spin_C2S(), OnSpinResult, OnSpinError);
		}
		else if (!_quickStop)
		{
			// Before the reply comes the quick stop waits for it; after, it splices again at once.
			_quickStop = true;
			Debug.Log("Quick stop");
			if (_stops != null)
			{
				_spinManager.SpinTo(SpinManager.SpinType.QUICK_STOP, _stops, _anticipation);
			}
		}
	}

	private void Update()
	{
		if (_spinManager != null)
		{
			// Each frame advances the spin and lets it rewrite the shared window symbols.
			_spinManager.UpdateSpinEvents(ref _windowSymbols);
		}
	}

	private void OnSlotInfo(NetworkResponse response)
	{
		NET_SlotInfo_Slot slot = new ResponseHandler<NET_GetSlotInfo_S2C>(response).Data.slot;
		// Every part is copied into the static SlotData before IsDataLoaded is set, so a reader
		// that checks the flag sees all of it.
		SlotData.common = slot.common;
		SlotData.bundles = slot.bundles;
		SlotData.anim = slot.animation;
		SlotData.window = slot.window;
		SlotData.game = slot.game;
		SlotData.symbol = slot.symbols;
		SlotData.paylines = slot.paylines;
		SlotData.pays = slot.pays;
		SlotData.sound = slot.sound;
		SlotData.gaffe = slot.gaffe;
		SlotData.jackpot = slot.jackpot;
		SlotData.symbolCollection = slot.symbolCollection;
		SlotData.hitJackpots = slot.hitJackpots;
		SlotData.ranking = slot.ranking;
		SlotData.IsDataLoaded = true;
		// The backdrop gets a blank 1x1 texture and is marked as received straight away.
		Backdrop.material.mainTexture = new Texture2D(1, 1);
		BackdropTextureReceived = true;
		GlobalData.player.currentBetIndex = SlotData.game.betlevel.defaultBetIndex;
		// The default index must lie inside betCoins, or this line throws and no reels are built.
		GlobalData.player.currentBetCoin = SlotData.game.betlevel.betCoins[SlotData.game.betlevel.defaultBetIndex];

		NET_SlotInfo_Layout layout = SlotData.window.standard;
		// Row t of curves is built from timings[t], so rows 0 to 4 are normal, accelerated, free
		// spin, quick stop and the plain spinTiming.
		NET_SlotInfo_SpinTiming[] timings = new NET_SlotInfo_SpinTiming[]
		{
			SlotData.window.spinTimingNormal,
			SlotData.window.spinTimingAccelerated,
			SlotData.window.spinTimingFreespin,
			SlotData.window.spinTimingQuickstop,
			SlotData.window.spinTiming
		};
		_reelSetManager = new ReelSetManager();
		// Each strip and each layout array must have at least reelCount entries, or the loop below
		// throws.
		_strips = _reelSetManager.GetReelSet(0);
		_reels = new Reel[layout.reelCount];
		_windowSymbols = new Symbol[layout.reelCount][];
		_anticipation = new bool[layout.reelCount];
		SpinCurve[,] curves = new SpinCurve[timings.Length, layout.reelCount];
		for (int i = 0; i < _reels.Length; i++)
		{
			_reels[i] = new Reel(_window.gameObject, i);
			_reels[i].SetCMSData(_strips[i], layout.reelOrientations[i], layout.symbolHeights[i], layout.symbolWidths[i],
				layout.reelTopOffsets[i], layout.reelBottomOffsets[i], layout.reelTopBuffer[i], layout.reelBottomBuffer[i]);
			_reels[i].Position = new Vector3(layout.reelCenters[i], layout.windowPositionY, 0f);
			_reels[i].SpinComplete += OnReelSpinComplete;
			for (int t = 0; t < timings.Length; t++)
			{
				// One curve per timing set and reel, built from that reel's entries in the set's
				// arrays plus the set's single spinSpeed.
				curves[t, i] = new SpinCurve(timings[t].normalSpinTiming[i], timings[t].anticipSpinTiming[i],
					timings[t].hitchDuration[i], timings[t].hitchDistance[i], timings[t].spinSpeed);
			}
			// The reel drives its window rows plus a buffer symbol above and below.
			_windowSymbols[i] = new Symbol[WindowSlotCount(layout, i)];
			for (int j = 0; j < _windowSymbols[i].Length; j++)
			{
				_windowSymbols[i][j] = new GameObject(string.Format("Symbol_{0}_{1}", i, j)).AddComponent<Symbol>();
				_windowSymbols[i][j].Initialize(_window);
			}
		}
		_spinManager = new SpinManager();
		_spinManager.SetCMSData(_reels, curves);
		_spinManager.SpinComplete += OnSpinComplete;
		// Every reel starts at stop 0, since a new int array is all zeros.
		_spinManager.InitWindow(ref _windowSymbols, new int[_reels.Length]);
		Debug.Log(string.Format("Slot info loaded: {0} reels", _reels.Length));
	}

	private void OnSpinResult(NetworkResponse response)
	{
		NET_Spin_S2C data = new ResponseHandler<NET_Spin_S2C>(response).Data;
		_stops = data.spinResult.er.ToArray();
		// NET_SpinResult has no update block; the new balance is read from the reply's spinResult.u.
		Dictionary<string, object> reply = MiniJSON.Json.Deserialize(response.dataAsText) as Dictionary<string, object>;
		// A reply without spinResult.u.coin throws here, before the reels get their stops.
		Dictionary<string, object> update = (reply["spinResult"] as Dictionary<string, object>)["u"] as Dictionary<string, object>;
		GlobalData.player.coin = System.Convert.ToInt64(update["coin"]);
		Debug.Log(string.Format("Spin result: stops {0}; coins {1}", string.Join(", ", _stops), GlobalData.player.coin));

		NET_SlotInfo_Layout layout = SlotData.window.standard;
		string[][] expected = new string[_reels.Length][];
		for (int i = 0; i < _reels.Length; i++)
		{
			// The window starts topOffset minus topBuffer rows from the stop. With a top offset of
			// -1 and a top buffer of 1, the first row is 2 above the stop.
			int top = layout.reelTopOffsets[i] - layout.reelTopBuffer[i];
			expected[i] = Enumerable.Range(0, WindowSlotCount(layout, i))
				.Select(j => _strips[i][(_stops[i] + top + j + _strips[i].Length) % _strips[i].Length]).ToArray();
		}
		// The expected symbols are given before the reels are sent to the stops.
		SpinResultVerifier.Expect(expected);
		// CURRENT lands the reels on the stops. If quick stop was pressed while the reply was
		// awaited, it is sent right after.
		_spinManager.SpinTo(SpinManager.SpinType.CURRENT, _stops, _anticipation);
		if (_quickStop)
		{
			_spinManager.SpinTo(SpinManager.SpinType.QUICK_STOP, _stops, _anticipation);
		}
	}

	/// <summary>
	/// The spin request failed after its retries: the spin-error window reports the lost connection.
	/// </summary>
	private void OnSpinError(NetworkResponse response)
	{
		// The prefab is loaded from Resources on every failure; if it is missing, Instantiate gets
		// null and throws.
		SpinErrorWindow window = Instantiate(Resources.Load<GameObject>("Windows/SpinErrorWindow")).GetComponent<SpinErrorWindow>();
		window.gameObject.SetActive(true);
		window.Activate();
		window.OnTimeOut();
	}

	private void OnReelSpinComplete(object sender, ReelSpinCompleteEventArgs args)
	{
		string[] symbols = new string[args.Result.Length];
		for (int i = 0; i < symbols.Length; i++)
		{
			symbols[i] = args.Result[i].SymbolType;
		}
		Debug.Log(string.Format("Reel {0}: {1}", args.Result.ReelId, string.Join(" ", symbols)));
	}

	private void OnSpinComplete(object sender, System.EventArgs args)
	{
		Debug.Log("Spin complete");
	}

	private static int WindowSlotCount(NET_SlotInfo_Layout layout, int reel)
	{
		// Spans from topOffset minus topBuffer to bottomOffset plus bottomBuffer, inclusive.
		// Offsets of -1 and 1 with buffers of 1 give 1 + 1 - (-1) + 1 + 1 = 5 slots: three window
		// rows and one buffer on each side.
		return layout.reelBottomOffsets[reel] + layout.reelBottomBuffer[reel] - layout.reelTopOffsets[reel] + layout.reelTopBuffer[reel] + 1;
	}
}
