/*
 * Drives a bonus machine from the keyboard without a server. Pressing Space while
 * BonusController.CanPlay allows it starts a play with BetMultipler. After ResultsDelay seconds, a
 * lazily built MachineEval over the loaded server data evaluates a Base bonus trigger and hands
 * the result to BonusController. Holding S and pressing Return runs an RTP simulation of
 * RtpSimulatorIterations iterations. IsRunning and SimulatorRunning keep each coroutine from
 * overlapping with itself.
 */
using System;
using System.Collections;
using Welnetec.Bonus.V1;
using Welnetec.Utilities;
using Welnetec.V1;
using UnityEngine;

public class ResultsFaker : MonoBehaviour
{
    protected MachineEval eval;
    protected bool       IsRunning;
    protected bool       SimulatorRunning;

    public float ResultsDelay        = 1.0f;
    public int   BetMultipler        = 1;
    public int   RtpSimulatorIterations = 10000;

    // Use this for initialization
    public void Start()
    {
        // SendResults later reads machineData.ServerData from this loader, so faked results depend
        // on this load.
        MachineDataLoader.Instance.LoadGame(string.Empty, string.Empty);
    }

    public void SendFakeResultsAfter(float delay)
    {
        // While a fake result is still pending, further calls are dropped rather than queued.
        if(IsRunning) { return; }

        IsRunning = true;
        StartCoroutine(SendResults(delay));
    }

    protected IEnumerator SendResults(float delay)
    {
        // Built once on first use and then reused; it is reset before every trigger.
        if(eval == null)
        {
            eval = new MachineEval(MachineDataLoader.Instance.machineData.ServerData);
        }

        yield return new WaitForSeconds(delay);
        eval.ResetEvaluation();

        var result = eval.TriggerBonus("Base", 1);
        BonusController.Instance.SetResults(result);

        // Computed at the server MinBet with multiplier 1, independent of BetMultipler, and only
        // logged.
        int TotalWin = Convert.ToInt32(result.TotalWin(MachineDataLoader.Instance.machineData.ServerData.MinBet, 1, true));
        Debug.Log("Total Win: " + TotalWin);

        // Clearing the flag here lets the next Space press schedule another result.
        IsRunning = false;
    }

    protected void Update()
    {
        // Because of the else-if, a Space press takes precedence over S+Return in the same frame.
        if(Input.GetKeyDown(KeyCode.Space) && BonusController.Instance.CanPlay())
        {
            BonusController.Instance.PlayGame(BetMultipler);
            SendFakeResultsAfter(ResultsDelay);
        }
        else if(Input.GetKey(KeyCode.S) && Input.GetKeyDown(KeyCode.Return))
        {
            if(SimulatorRunning)
            {
                Debug.Log("RTP Sim is already running!!!");
                return;
            }

            Debug.Log("Starting RTP Sim!!!");
            StartCoroutine(RTPSimulator());
        }
    }

    protected IEnumerator RTPSimulator()
    {
        SimulatorRunning = true;
        // SimulatorRunning stays true until this yield resumes.
        yield return RTPSim.SimulatorInEditor("Base", 1, BetMultipler, RtpSimulatorIterations, true);
        SimulatorRunning = false;
    }
}
