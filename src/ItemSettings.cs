/*
 * Runs a queue of stage actions as a stage event: once the stage has started, each call to Process
 * runs and then drops the front task, and an empty queue removes the event from the stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemSettings: Stage.IEvent {
    List<Action<Stage>> _tasks = new List<Action<Stage>>();
    List<Stage.IPassive> _passives = new List<Stage.IPassive>();

    public ItemSettings(StageControl controls) {
    }

    void InsertPassives(Stage s) {
        foreach(var passive in _passives) {
            s.AddFirst(passive);
        }
    }

    public void Process(Stage s) {
        if(_tasks.Count == 0) {
            // Removal happens on the Process call after the last task has run, not right after
            // that task.
            s.Remove(this);
            return;
        }
        if(!s.started) return;

        _tasks[0](s);
        _tasks.RemoveAt(0);
    }

    void Plus5Turn(Stage s) {
        Logger.Log("Plus5Turn");
    }

    void Refresh(Stage s) {
        Logger.Log("Refresh");
    }

    void Plus3Turn(Stage s) {
        Logger.Log("Plus3Turn");
    }

    void RainbowBall(Stage s) {
        Logger.Log("RainbowBall");
    }

    void MixBall(Stage s) {
        Logger.Log("MixBall");
    }
}
