/*
 * Each update event moves a root-level object named testpanel by the vector objpos2 in world
 * space. On enable or start, the class subscribes to the update, late-update and fixed-update
 * events of a uScript_Update component on the latest master object, adding that component if it is
 * absent. It also looks up testpanel for both the read node and the move node. Each OnUpdate then
 * runs a chain: it reads the panel's world position, adds objpos2 and writes the sum back as an
 * absolute world position, with each step continuing only when the previous node reports Out. The
 * flag m_RegisteredForEvents is cleared on disable, which forces the lookups and subscriptions to
 * be redone.
 */
using System;
using UnityEngine;



[NodePath("Graphs")]
[FriendlyNameAttribute("testmove", "")]
[System.Serializable]
public class movepanel : uScriptLogic
{
   
   //Properties and Fields
   private UnityEngine.GameObject parentGameObject;
   /// <summary>
   /// Holds the sum of the panel's read position and objpos2 between the add step and the move
   /// step, and Relay_In_0 writes it as the new position.
   /// </summary>
   private Vector3 local__mpveposition_UnityEngine_Vector3 = new Vector3(0f, 0f, 0f);
   /// <summary>
   /// Holds the panel's world position from the latest update, which is the first input of the add
   /// step.
   /// </summary>
   private Vector3 local_objpos_UnityEngine_Vector3 = new Vector3(0f, 0f, 0f);
   /// <summary>
   /// Offset added on every OnUpdate; with the panel at (2,0,0) and objpos2 at (0,0.5,0),
   /// successive updates place it at (2,0.5,0), then (2,1,0), while zero leaves it in place. It is
   /// also the value sent by Relay_SendCustomEvent_5.
   /// </summary>
   public Vector3 objpos2 = new Vector3(0f, 0f, 0f);
   private uScript_GUI thisScriptsOnGuiListener;
   /// <summary>
   /// True after Start or OnEnable and false after OnDisable; while false, the null checks are
   /// bypassed, so targets and listeners are resolved again.
   /// </summary>
   private bool m_RegisteredForEvents = false;
   private uScriptAct_SetGameObjectPosition logic_uScriptAct_SetGameObjectPosition_uScriptAct_SetGameObjectPosition_0 = new uScriptAct_SetGameObjectPosition( );
   /// <summary>
   /// One-element array because the move node takes a list of targets, and SyncUnityHooks fills
   /// slot 0.
   /// </summary>
   private UnityEngine.GameObject[] logic_uScriptAct_SetGameObjectPosition_Target_0 = new UnityEngine.GameObject[] {default(UnityEngine.GameObject)};
   private UnityEngine.Vector3 logic_uScriptAct_SetGameObjectPosition_Position_0 = default(UnityEngine.Vector3);
   /// <summary>
   /// This flag and the next one are both false, so the move node writes an absolute world position
   /// rather than an offset or a local one.
   /// </summary>
   private System.Boolean logic_uScriptAct_SetGameObjectPosition_AsOffset_0 = (bool) false;
   private System.Boolean logic_uScriptAct_SetGameObjectPosition_AsLocal_0 = (bool) false;
   private System.Boolean logic_uScriptAct_SetGameObjectPosition_Out_0 = true;
   private uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_2 = new uScriptAct_GetPositionFromTransform( );
   private UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_2 = default(UnityEngine.Transform);
   /// <summary>
   /// False reads the world-space position, which matches the world-space write done by the move
   /// node.
   /// </summary>
   private System.Boolean logic_uScriptAct_GetPositionFromTransform_getLocal_2 = (bool) false;
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_2;
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_2;
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_2;
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_2;
   private UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_2;
   private System.Boolean logic_uScriptAct_GetPositionFromTransform_Out_2 = true;
   private uScriptAct_AddVector3_v2 logic_uScriptAct_AddVector3_v2_uScriptAct_AddVector3_v2_4 = new uScriptAct_AddVector3_v2( );
   private UnityEngine.Vector3 logic_uScriptAct_AddVector3_v2_A_4 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_AddVector3_v2_B_4 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_AddVector3_v2_Result_4;
   private System.Boolean logic_uScriptAct_AddVector3_v2_Out_4 = true;
   private uScriptCustomEvent.SendGroup logic_uScriptAct_SendCustomEventVector3_sendGroup_5 = (uScriptCustomEvent.SendGroup) uScriptCustomEvent.SendGroup.None;
   private uScriptAct_SendCustomEventVector3 logic_uScriptAct_SendCustomEventVector3_uScriptAct_SendCustomEventVector3_5 = new uScriptAct_SendCustomEventVector3( );
   private System.String logic_uScriptAct_SendCustomEventVector3_EventName_5 = (string) "";
   private UnityEngine.Vector3 logic_uScriptAct_SendCustomEventVector3_EventValue_5 = default(UnityEngine.Vector3);
   private UnityEngine.GameObject logic_uScriptAct_SendCustomEventVector3_EventSender_5 = null;
   private System.Boolean logic_uScriptAct_SendCustomEventVector3_Out_5 = true;
   /// <summary>
   /// Object whose uScript_Update events drive this graph; it stays null until SyncEventListeners
   /// finds a master.
   /// </summary>
   private UnityEngine.GameObject event_UnityEngine_GameObject_Instance_1 = default(UnityEngine.GameObject);
   
   
   //Event Functions
   private void SyncUnityHooks()
   {
      // Listeners are attached before the targets are resolved, and both steps read
      // m_RegisteredForEvents as it stands, so callers set it true only afterwards.
      SyncEventListeners();
      
      //set object targets
      if (null == logic_uScriptAct_SetGameObjectPosition_Target_0[0] || !m_RegisteredForEvents)
         logic_uScriptAct_SetGameObjectPosition_Target_0[0] = GameObject.Find("/testpanel");
      if (null == logic_uScriptAct_GetPositionFromTransform_target_2 || !m_RegisteredForEvents)
      {
         // Looked up into a temporary so the transform is taken only when the find succeeds; on
         // failure the previous value, possibly null, stays.
         GameObject tmpObject = GameObject.Find("/testpanel");
         if (null != tmpObject)
         {
            logic_uScriptAct_GetPositionFromTransform_target_2 = tmpObject.GetComponent<Transform>();
         }
      }
   }
   
   private void RegisterForUnityHooks()
   {
      SyncEventListeners();
   }

   private void SyncEventListeners()
   {
      // Unity's overloaded null comparison also treats a destroyed master as null, so a lost
      // master is replaced on the next call, including the per-frame call from Update.
      if (null == event_UnityEngine_GameObject_Instance_1 || !m_RegisteredForEvents)
      {
         event_UnityEngine_GameObject_Instance_1 = uScript_MasterComponent.LatestMaster;
         if (null != event_UnityEngine_GameObject_Instance_1)
         {
            uScript_Update listener = event_UnityEngine_GameObject_Instance_1.GetComponent<uScript_Update>();
            // Adds the relay component when the master lacks one, so a bare master still becomes
            // an event source.
            if (null == listener)
               listener = event_UnityEngine_GameObject_Instance_1.AddComponent<uScript_Update>();
            if (null != listener)
            {
               // The guard above limits this block to the case where no master is held or the flag
               // is false, and OnDisable removes these same three handlers.
               listener.OnUpdate += Instance_OnUpdate_1;
               listener.OnLateUpdate += Instance_OnLateUpdate_1;
               listener.OnFixedUpdate += Instance_OnFixedUpdate_1;
            }
         }
      }
   }

   private void UnregisterEventListeners()
   {
      // Only the current master is detached and the field keeps its value; the cleared flag makes
      // the next sync look the master up again.
      if (null != event_UnityEngine_GameObject_Instance_1)
      {
         uScript_Update listener = event_UnityEngine_GameObject_Instance_1.GetComponent<uScript_Update>();
         if (null != listener)
         {
            listener.OnUpdate -= Instance_OnUpdate_1;
            listener.OnLateUpdate -= Instance_OnLateUpdate_1;
            listener.OnFixedUpdate -= Instance_OnFixedUpdate_1;
         }
      }
   }
   
   /// <summary>
   /// Keeps the parent here and hands the same object to each of the four node instances.
   /// </summary>
   public override void SetParent(GameObject g) 
   {
      parentGameObject = g;
      logic_uScriptAct_SetGameObjectPosition_uScriptAct_SetGameObjectPosition_0.SetParent(g);
      logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_2.SetParent(g);
      logic_uScriptAct_AddVector3_v2_uScriptAct_AddVector3_v2_4.SetParent(g);
      logic_uScriptAct_SendCustomEventVector3_uScriptAct_SendCustomEventVector3_5.SetParent(g);
   }
   
   public void Awake()
   {
   }
   
   public void Start()
   {
      // If the flag is still false at this point, the sync resolves targets even when they are
      // already set.
      SyncUnityHooks();
      m_RegisteredForEvents = true;
   }
   
   public void OnEnable()
   {
      RegisterForUnityHooks();
      m_RegisteredForEvents = true;
   }
   
   public void OnDisable()
   {
      UnregisterEventListeners();
      m_RegisteredForEvents = false;
   }
   
   public void Update()
   {
      // With the flag true, this does work only when the master reference is null, for example
      // after the master was destroyed.
      SyncEventListeners();
   }
   
   public void OnDestroy()
   {
   }
   
   //Node Event Relays
   private void Instance_OnUpdate_1(System.Object o, System.EventArgs e)
   {
      // Entry point of the per-frame chain of read, add and move.
      Relay_OnUpdate_1();
   }

   private void Instance_OnLateUpdate_1(System.Object o, System.EventArgs e)
   {
      Relay_OnLateUpdate_1();
   }

   private void Instance_OnFixedUpdate_1(System.Object o, System.EventArgs e)
   {
      Relay_OnFixedUpdate_1();
   }
   
   void Relay_In_0()
   {
      // Takes the sum that Relay_In_4 left during the same update, since Relay_In_0 is reached
      // only from there.
      logic_uScriptAct_SetGameObjectPosition_Position_0 = (Vector3) local__mpveposition_UnityEngine_Vector3;
      //pass Values to uScriptAct_SetGameObjectPosition
      logic_uScriptAct_SetGameObjectPosition_uScriptAct_SetGameObjectPosition_0.In(logic_uScriptAct_SetGameObjectPosition_Target_0, logic_uScriptAct_SetGameObjectPosition_Position_0, logic_uScriptAct_SetGameObjectPosition_AsOffset_0, logic_uScriptAct_SetGameObjectPosition_AsLocal_0);
   }
   
   // OnUpdate from Update event on Self (UnityEngine.GameObject)
   void Relay_OnUpdate_1()
   {
      Relay_In_2();
   }

   void Relay_In_2()
   {
      //pass Values to uScriptAct_GetPositionFromTransform
      logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_2.In(logic_uScriptAct_GetPositionFromTransform_target_2, logic_uScriptAct_GetPositionFromTransform_getLocal_2, out logic_uScriptAct_GetPositionFromTransform_position_2, out logic_uScriptAct_GetPositionFromTransform_forward_2, out logic_uScriptAct_GetPositionFromTransform_right_2, out logic_uScriptAct_GetPositionFromTransform_up_2, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_2);
      // Copied out so the add step can read the position as input A; only the position output
      // feeds the chain.
      local_objpos_UnityEngine_Vector3 = (Vector3) logic_uScriptAct_GetPositionFromTransform_position_2;
      //pass Values to next node's In
      if (logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_2.Out)
      {
         // The chain continues only when the read node reports Out.
         Relay_In_4();
      }
   }
   
   // OnLateUpdate from Update event on Self (UnityEngine.GameObject)
   void Relay_OnLateUpdate_1()
   {
   }

   // OnFixedUpdate from Update event on Self (UnityEngine.GameObject)
   void Relay_OnFixedUpdate_1()
   {
   }

   void Relay_In_4()
   {
      //apply inputs from tgt[4] - 1
      logic_uScriptAct_AddVector3_v2_A_4 = (Vector3) local_objpos_UnityEngine_Vector3;
      //apply inputs from tgt[4] - 2
      logic_uScriptAct_AddVector3_v2_B_4 = (Vector3) objpos2;
      //pass Values to uScriptAct_AddVector3_v2
      logic_uScriptAct_AddVector3_v2_uScriptAct_AddVector3_v2_4.In(logic_uScriptAct_AddVector3_v2_A_4, logic_uScriptAct_AddVector3_v2_B_4, out logic_uScriptAct_AddVector3_v2_Result_4);
      //apply outputs to local members, in case we branch offnode
      local__mpveposition_UnityEngine_Vector3 = (Vector3) logic_uScriptAct_AddVector3_v2_Result_4;
      //pass Values to next node's In
      if (logic_uScriptAct_AddVector3_v2_uScriptAct_AddVector3_v2_4.Out)
      {
         // Completes the move in the same update, so the sum becomes the panel's new world
         // position.
         Relay_In_0();
      }
   }
   
   /// <summary>
   /// Sends objpos2 as the event value, using the name, send group and sender held in the fields
   /// above.
   /// </summary>
   void Relay_SendCustomEvent_5()
   {
      //apply inputs from tgt[5] - 1
      logic_uScriptAct_SendCustomEventVector3_EventValue_5 = (Vector3) objpos2;
      logic_uScriptAct_SendCustomEventVector3_uScriptAct_SendCustomEventVector3_5.SendCustomEvent(logic_uScriptAct_SendCustomEventVector3_EventName_5, logic_uScriptAct_SendCustomEventVector3_EventValue_5, logic_uScriptAct_SendCustomEventVector3_sendGroup_5, logic_uScriptAct_SendCustomEventVector3_EventSender_5);

   }
   
   
}
