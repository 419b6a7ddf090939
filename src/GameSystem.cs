/*
 * Unity component that routes gameplay events from the KBEngine plug-in to scene objects. Start
 * registers each handler under the event of the same name, and OnDestroy drops every registration
 * for the object. Connection events are logged or handed to login and game-control code.
 * Per-player events (jump, skill, pet, rebirth, death, finish, act) look up the account's render
 * object and call its PlayerEntity. Joins by other players that arrive before the local player is
 * ready are held in JoinAccounts, replayed by onPlayerJoinRoom and discarded by onRunGame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

	public class GameSystem : MonoBehaviour
	{
        /// <summary>
        /// Holds other players' accounts whose join arrived while the local player's IsReady was
        /// false. Each one keeps its plot in PlotID so the later replay can pass it on. The list is
        /// emptied only in onRunGame.
        /// </summary>
        public List<KBEngine.Account> JoinAccounts = new List<KBEngine.Account>();

        void Start()
        {
            // Stops the device screen from dimming or sleeping for as long as the game runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            installEvents();
        }

        void OnDestroy()
        {
            // Removes every registration made for this object, so the event system keeps no
            // handler pointing at a destroyed component.
            KBEngine.Event.deregisterOut(this);
        }

        public void installEvents()
        {
            // registerOut binds an event name to the method named in the third argument on this
            // object. The argument array the event is fired with is passed to that method, so each
            // handler's parameter list must match its event.
            KBEngine.Event.registerOut("onKicked", this, "onKicked");
            KBEngine.Event.registerOut("onDisableConnect", this, "onDisableConnect");
            KBEngine.Event.registerOut("onConnectStatus", this, "onConnectStatus");
            KBEngine.Event.registerOut("onJoinGame", this, "onJoinGame");
            KBEngine.Event.registerOut("onPlayerJoinRoom", this, "onPlayerJoinRoom");
            KBEngine.Event.registerOut("onRunGame", this, "onRunGame");
            KBEngine.Event.registerOut("onJump", this, "onJump");
            KBEngine.Event.registerOut("onJumpFinish", this, "onJumpFinish");
            KBEngine.Event.registerOut("onSkill", this, "onSkill");
            KBEngine.Event.registerOut("onPet", this, "onPet");
            KBEngine.Event.registerOut("onReBorn", this, "onReBorn");
            KBEngine.Event.registerOut("onDeath", this, "onDeath");
            KBEngine.Event.registerOut("onFinishGame", this, "onFinishGame");
            KBEngine.Event.registerOut("onActEvent", this, "onActEvent");
            KBEngine.Event.registerOut("onLeaveRoom", this, "onLeaveRoom");
        }

        public void onKicked(UInt16 failedcode)
        {
            
            // serverErr turns the numeric code into readable text for the log. UI data is reset
            // before LoadLevel, and ClientMain reinstalls its event routers once LoginScene is
            // loaded again.
            Debuger.LogError("kick, disconnect!, reason=" + KBEngine.KBEngineApp.app.serverErr(failedcode));
            GlobalData.UIDataInit();
            Application.LoadLevel("LoginScene");
        }

        public void onDisableConnect()
        {
            Debuger.LogError("disable, disconnect.");
            GameControl.OnTriggerOnDisableConnect();
        }

        public void onConnectStatus(bool success)
        {
            
            if (!success)
            {
                // The ip and port come from the init args the plug-in was started with.
                Debuger.LogError("connect(" + KBEngine.KBEngineApp.app.getInitArgs().ip + ":" + KBEngine.KBEngineApp.app.getInitArgs().port + ") is error! (连接错误)");
            }
            else
            {
                Debuger.Log("connect successfully, please wait...(连接成功，请等候...)");
            }
        }

        public void onLeaveRoom(UInt32 plot)
        {

        }
        public void onJoinGame(KBEngine.Account account, UInt32 plot)
        {
            Debuger.Log("GameSystem::onJoinGame ");
            // The local player's own join is ignored here; only other accounts are shown or
            // queued.
            if (!account.isPlayer() )
            {
                // The cast expects the local player entity to be an Account. Its IsReady flag
                // decides whether the join is shown now or queued.
                Boolean isready = ((KBEngine.Account)KBEngine.KBEngineApp.app.player()).IsReady;
                if (isready)
                {
                    // Convert.ToInt32 throws OverflowException for a plot above Int32.MaxValue.
                    GameEnterInitialize.instance.OnJoinGame(account, Convert.ToInt32(plot));
                }
                else
                {
                    // The plot is stored on the account itself, so the list needs only one item
                    // per join.
                    account.PlotID = Convert.ToInt32(plot);
                    JoinAccounts.Add(account);
                }
            }
        }

        public void onPlayerJoinRoom()
        {
            // While the local player is not ready, nothing happens and the queue is kept. For
            // example, with two joins queued and IsReady true, both are forwarded in their arrival
            // order. The list is not cleared here.
            if (((KBEngine.Account)KBEngine.KBEngineApp.app.player()).IsReady)
            {
                for (Int32 i = 0; i < JoinAccounts.Count; ++i)
                {
                    GameEnterInitialize.instance.OnJoinGame(JoinAccounts[i], JoinAccounts[i].PlotID);
                }
            }
        }

        public void onRunGame()
        {
            Debuger.Log("GameSystem::onRunGame");
            // Once the queue is cleared, joins that were held back can no longer be replayed into
            // the running game.
            JoinAccounts.Clear();
            GameManager.intance.OnReadyRun();
        }

        public void onJump(KBEngine.Account account,Vector3 pos,float time, Int32 count)
        {
            KBEngine.Dbg.DEBUG_MSG("GameSystem::onJump" );
            // If the account has no render object, its jump is ignored.
            GameObject go = (GameObject)account.renderObj;
            if (go != null)
            {            
                ((GameObject)account.renderObj).GetComponent<PlayerEntity>().Jump(pos, time, count);
            }
        }

        public void onJumpFinish(KBEngine.Account account, Vector3 pos, float time)
        {
            KBEngine.Dbg.DEBUG_MSG("GameSystem::onJumpFinish");
            GameObject go = (GameObject)account.renderObj;
            if (go != null)
            {
                ((GameObject)account.renderObj).GetComponent<PlayerEntity>().JumpFinish(pos,time);
            }
        }

        public void onSkill(KBEngine.Account account, Int32 skillID)
        {        
            KBEngine.Dbg.DEBUG_MSG("GameSystem::onSkill, account id : " + account.id + ", skill id : " + skillID);
            GameObject go = (GameObject)account.renderObj;
            if (go != null)
            {
                ((GameObject)account.renderObj).GetComponent<PlayerEntity>().ReleaseSkill(skillID);
            }        
        }

        public void onPet(KBEngine.Account account)
        {
            KBEngine.Dbg.DEBUG_MSG("GameSystem::onPet");
            GameObject go = (GameObject)account.renderObj;
            if (go != null)
            {
                ((GameObject)account.renderObj).GetComponent<PlayerEntity>().ReleasePet();
            }
        }

        public void onReBorn(KBEngine.Account account)
        {
            GameObject go = (GameObject)account.renderObj;
           
            if (go != null)
            {
                
                // The rebirth is ignored unless both the render object and its PlayerEntity exist.
                PlayerEntity pp = ((GameObject)account.renderObj).GetComponent<PlayerEntity>();
                if (pp != null)
                {
                    pp.OnReBorn();
                }
            }
        }

        public void onDeath(KBEngine.Account account, Vector3 pos,Int32 deathStyle,Vector3 rebornPos, Int32 objectID,Int32 sID,Int32 attackID)
        {
            GameObject go = (GameObject)account.renderObj;
            if (go != null)
            {
                PlayerEntity pp = ((GameObject)account.renderObj).GetComponent<PlayerEntity>();
                if (pp != null)
                {
                    // The local player's death is not forwarded from here. Only other accounts'
                    // PlayerEntity gets OnDeath.
                    if (!account.isPlayer())
                    {
                        pp.OnDeath(pos, deathStyle, rebornPos, objectID, sID, attackID);
                    }
                }
            }            
        }

        public void onFinishGame(KBEngine.Account account,uint rank, Vector3 pos, Vector3 vec)
        {
            Debuger.Log("GameSystem.onFinishGame");
            GameObject go = (GameObject)account.renderObj;
            if (go != null)
            {
                PlayerEntity pp = ((GameObject)account.renderObj).GetComponent<PlayerEntity>();
                if (pp != null)
                {
                    // rank arrives as a uint and is converted here; a value above Int32.MaxValue
                    // makes Convert throw.
                    pp.OnFinishGame(Convert.ToInt32(rank), pos, vec);
                }
            }
        }

        public void onActEvent(KBEngine.Account account, Vector3 pos, Int32 hs,float num,float num_Copy,Int32 onlyID,long id)
        {
            GameObject go = (GameObject)account.renderObj;
            if (go != null)
            {
                PlayerEntity pp = ((GameObject)account.renderObj).GetComponent<PlayerEntity>();
                if (pp != null)
                {
                    pp.OnActEvent(pos, hs, num, num_Copy,onlyID, id);
                }
            }
        }

        public void update_position(KBEngine.Account account)
        {
            GameObject go = (GameObject)account.renderObj;
            if (go != null)
            {
	            // netPos gets the account's server-side position, while the transform itself is
	            // left alone. The log shows both values for comparison.
	            go.GetComponent<PlayerEntity>().netPos = account.position;
                Debuger.Log("GameSystem::update_pos account id :" + account.id + ", pos : " + account.position
                + "currentPos : " + go.transform.position);
            }
        }

    }
