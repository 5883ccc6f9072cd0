/*
 * Sets an Animator integer parameter named "playtrack" on the owner object each time the
 * graph-events node raises its enable event. The handler that Awake subscribes runs Relay_In_3,
 * which reads isRandom. If it is true, Relay_In_4 draws a value from min and max, stores it in
 * randomtrack, and Relay_In_6 writes it. If it is false, Relay_In_0 writes select_track instead.
 * SetParent supplies the owner object that both writes target, so it has to run before the enable
 * event fires.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;
using UnityEngine.Playables;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
[System.Serializable]
[NodePath("Graphs")]
[FriendlyNameAttribute("playtrack_beta", @"select&play animater transition
")]
public class playtrack_beta : uScriptLogic
{
   /// <summary>
   /// Read again on every enable in Relay_In_3, so changing it between enables switches between the
   /// random track and the fixed select_track.
   /// </summary>
   public bool isRandom = true;
   private GameObject parentGameObject;

   /// <summary>
   /// Passes g to each child node and stores it as the owner that both animator writes use.
   /// owner_Connection_11 is only set here and in SyncUnityHooks.
   /// </summary>
   public override void SetParent(GameObject g ) 
   {
      parentGameObject = g;
      logic_uScriptAct_AnimatorSetParameterInt_uScriptAct_AnimatorSetParameterInt_0.SetParent(g);
      logic_uScriptCon_CompareBool_uScriptCon_CompareBool_3.SetParent(g);
      checkRandomseed.SetParent(g);
      logic_uScriptAct_AnimatorSetParameterInt_uScriptAct_AnimatorSetParameterInt_6.SetParent(g);
      logic_uScript_GraphEvents_uScript_GraphEvents_25.SetParent(g);
      owner_Connection_11 = parentGameObject;
   }
   private uScript_GUI thisScriptsOnGuiListener;
   /// <summary>
   /// Set true in Start and OnEnable and false in OnDisable, and read by SyncUnityHooks when it
   /// decides whether to refresh the owner.
   /// </summary>
   private bool m_RegisteredForEvents = false;
   
   /// <summary>
   /// The handlers are subscribed once here and removed in OnDestroy. Removal works with new
   /// delegate instances because C# delegates with the same method and target compare equal.
   /// </summary>
   public void Awake()
   {
      
      this.logic_uScript_GraphEvents_uScript_GraphEvents_25.uScriptEnable+=new uScript_GraphEvents.uScriptEventHandler(uScript_GraphEvents_uScriptEnable_25);
      this.logic_uScript_GraphEvents_uScript_GraphEvents_25.uScriptDisable+=new uScript_GraphEvents.uScriptEventHandler(uScript_GraphEvents_uScriptDisable_25);
      this.logic_uScript_GraphEvents_uScript_GraphEvents_25.uScriptDestroy+=new uScript_GraphEvents.uScriptEventHandler(uScript_GraphEvents_uScriptDestroy_25);

   }

   public void Start()
   {
      SyncUnityHooks();
      m_RegisteredForEvents = true;
   }
   
   /// <summary>
   /// Forwards to the graph-events node after setting the flag; that node's uScriptEnable event
   /// starts the chain that writes the animator parameter.
   /// </summary>
   public void OnEnable()
   {
      RegisterForUnityHooks();
      m_RegisteredForEvents = true;this.logic_uScript_GraphEvents_uScript_GraphEvents_25.OnEnable();
   }

   /// <summary>
   /// Forwards to the node first, then clears the flag so a later Start-time sync would treat the
   /// component as unregistered.
   /// </summary>
   public void OnDisable()
   {
      this.logic_uScript_GraphEvents_uScript_GraphEvents_25.OnDisable();
      UnregisterEventListeners();
      m_RegisteredForEvents = false;
   }

   public void Update()
   {
      SyncEventListeners();
   }

   public void OnDestroy()
   {
      this.logic_uScript_GraphEvents_uScript_GraphEvents_25.OnDestroy();
      this.logic_uScript_GraphEvents_uScript_GraphEvents_25.uScriptEnable-=new uScript_GraphEvents.uScriptEventHandler(uScript_GraphEvents_uScriptEnable_25);
      this.logic_uScript_GraphEvents_uScript_GraphEvents_25.uScriptDisable-=new uScript_GraphEvents.uScriptEventHandler(uScript_GraphEvents_uScriptDisable_25);
      this.logic_uScript_GraphEvents_uScript_GraphEvents_25.uScriptDestroy-=new uScript_GraphEvents.uScriptEventHandler(uScript_GraphEvents_uScriptDestroy_25);

   }

   /// <summary>
   /// min and max are read only when a random pick is made, randomtrack keeps the last pick, and
   /// select_track is the value used when isRandom is false.
   /// </summary>
   public int max = (int)0;
   public int min = (int)0;
   public int randomtrack = (int)0;
   public int select_track = (int)0;
   /// <summary>
   /// Both animator branches use this parameter name, so each enable writes the same parameter.
   /// </summary>
   private System.String local_playtrack_System_String = "playtrack";
   private uScriptAct_AnimatorSetParameterInt logic_uScriptAct_AnimatorSetParameterInt_uScriptAct_AnimatorSetParameterInt_0 = new uScriptAct_AnimatorSetParameterInt( );
   private UnityEngine.GameObject[] logic_uScriptAct_AnimatorSetParameterInt_Target_0 = new UnityEngine.GameObject[]{};
   private System.String logic_uScriptAct_AnimatorSetParameterInt_Name_0 = "";
   private System.Int32 logic_uScriptAct_AnimatorSetParameterInt_Value_0 = (int)0;
   private bool logic_uScriptAct_AnimatorSetParameterInt_Out_0 = true;
   private UnityEngine.GameObject owner_Connection_11 = null;
   private uScriptCon_CompareBool logic_uScriptCon_CompareBool_uScriptCon_CompareBool_3 = new uScriptCon_CompareBool( );
   private bool logic_uScriptCon_CompareBool_Bool_3;
   private bool logic_uScriptCon_CompareBool_True_3 = true;
   private bool logic_uScriptCon_CompareBool_False_3 = true;
   public uScriptAct_SetRandomInt checkRandomseed = new uScriptAct_SetRandomInt( );
   private System.Int32 logic_uScriptAct_SetRandomInt_Min_4 = (int)0;
   private System.Int32 logic_uScriptAct_SetRandomInt_Max_4 = (int)0;
   private System.Int32 logic_uScriptAct_SetRandomInt_TargetInt_4;
   private bool logic_uScriptAct_SetRandomInt_Out_4 = true;
   private uScriptAct_AnimatorSetParameterInt logic_uScriptAct_AnimatorSetParameterInt_uScriptAct_AnimatorSetParameterInt_6 = new uScriptAct_AnimatorSetParameterInt( );
   private UnityEngine.GameObject[] logic_uScriptAct_AnimatorSetParameterInt_Target_6 = new UnityEngine.GameObject[]{};
   private System.String logic_uScriptAct_AnimatorSetParameterInt_Name_6 = "";
   private System.Int32 logic_uScriptAct_AnimatorSetParameterInt_Value_6;
   private bool logic_uScriptAct_AnimatorSetParameterInt_Out_6 = true;
   private uScript_GraphEvents logic_uScript_GraphEvents_uScript_GraphEvents_25 = new uScript_GraphEvents( );

   /// <summary>
   /// Copies parentGameObject into the owner when the owner is null or the flag is false. Unity
   /// calls OnEnable before Start, so at Start the flag is already true and only a null owner
   /// triggers the copy. If SetParent was never called, both values stay null and the animator
   /// writes target null.
   /// </summary>
   void SyncUnityHooks()
   {
      SyncEventListeners();
      if( null == owner_Connection_11 
      || !m_RegisteredForEvents )
      { 
          owner_Connection_11 = parentGameObject;
      }
   }

   void RegisterForUnityHooks()
   {
      SyncEventListeners();
   }

   void SyncEventListeners()
   {
   }

   void UnregisterEventListeners()
   {
   }

   /// <summary>
   /// On the first call the target array grows from length 0 to 1, and later calls overwrite slot
   /// 0. The array therefore always holds just the current owner. For example, select_track = 3
   /// writes "playtrack" = 3.
   /// </summary>
   private void Relay_In_0()
   {
      {
         int index = 0;
         if (logic_uScriptAct_AnimatorSetParameterInt_Target_0.Length <= index)
            System.Array.Resize<UnityEngine.GameObject>(ref logic_uScriptAct_AnimatorSetParameterInt_Target_0, index + 1 );
         logic_uScriptAct_AnimatorSetParameterInt_Target_0[index++] = owner_Connection_11;
      }
      logic_uScriptAct_AnimatorSetParameterInt_Name_0  = local_playtrack_System_String;
      logic_uScriptAct_AnimatorSetParameterInt_Value_0 = select_track;
      logic_uScriptAct_AnimatorSetParameterInt_uScriptAct_AnimatorSetParameterInt_0.In( logic_uScriptAct_AnimatorSetParameterInt_Target_0, logic_uScriptAct_AnimatorSetParameterInt_Name_0, logic_uScriptAct_AnimatorSetParameterInt_Value_0 );
   }

   /// <summary>
   /// Both outputs of the compare node are tested separately rather than with if/else. If the True
   /// output is set, the random branch runs first; the False output is then checked on its own.
   /// </summary>
   private void Relay_In_3()
   {
      logic_uScriptCon_CompareBool_Bool_3 = this.isRandom;
      logic_uScriptCon_CompareBool_uScriptCon_CompareBool_3.In(logic_uScriptCon_CompareBool_Bool_3);
      bool test_0 = logic_uScriptCon_CompareBool_uScriptCon_CompareBool_3.True;
      bool test_1 = logic_uScriptCon_CompareBool_uScriptCon_CompareBool_3.False;
      if ( test_0 == true )
      {
         Relay_In_4();
      }
      if ( test_1 == true )
      {
         Relay_In_0();
      }
   }

   /// <summary>
   /// min and max are read at call time, and the result is kept in the public randomtrack field.
   /// The chain continues to Relay_In_6 only when the node's Out flag is true.
   /// </summary>
   private void Relay_In_4()
   {
      logic_uScriptAct_SetRandomInt_Min_4 = min;
      logic_uScriptAct_SetRandomInt_Max_4 = max;
      checkRandomseed.In(logic_uScriptAct_SetRandomInt_Min_4, logic_uScriptAct_SetRandomInt_Max_4, out logic_uScriptAct_SetRandomInt_TargetInt_4);
      randomtrack = (System.Int32) logic_uScriptAct_SetRandomInt_TargetInt_4;
      logic_uScriptAct_SetRandomInt_Out_4 = checkRandomseed.Out;
      if ( logic_uScriptAct_SetRandomInt_Out_4 == true )
      {
         Relay_In_6();
      }
   }

   /// <summary>
   /// Mirrors Relay_In_0, using the same one-slot target array pattern but writing randomtrack
   /// instead of select_track.
   /// </summary>
   private void Relay_In_6()
   {
      {
         int index = 0;
         if (logic_uScriptAct_AnimatorSetParameterInt_Target_6.Length <= index)
            System.Array.Resize<UnityEngine.GameObject>(ref logic_uScriptAct_AnimatorSetParameterInt_Target_6, index + 1 );
         logic_uScriptAct_AnimatorSetParameterInt_Target_6[index++] = owner_Connection_11;
      }
      logic_uScriptAct_AnimatorSetParameterInt_Name_6  = local_playtrack_System_String;
      logic_uScriptAct_AnimatorSetParameterInt_Value_6 = randomtrack;
      logic_uScriptAct_AnimatorSetParameterInt_uScriptAct_AnimatorSetParameterInt_6.In( logic_uScriptAct_AnimatorSetParameterInt_Target_6, logic_uScriptAct_AnimatorSetParameterInt_Name_6, logic_uScriptAct_AnimatorSetParameterInt_Value_6 );
   }

   /// <summary>
   /// The enable event is the only event that starts the chain; the disable and destroy relays
   /// below do nothing.
   /// </summary>
   private void Relay_uScriptEnable_25()
   {
      Relay_In_3();
   }

   private void Relay_uScriptDisable_25()
   {
   }

   private void Relay_uScriptDestroy_25()
   {
   }

   /// <summary>
   /// Adapts the node's event signature to the relay and ignores the sender and the event
   /// arguments.
   /// </summary>
   private void uScript_GraphEvents_uScriptEnable_25(object o, System.EventArgs e)
   {
      Relay_uScriptEnable_25();
   }

   private void uScript_GraphEvents_uScriptDisable_25(object o, System.EventArgs e)
   {
      Relay_uScriptDisable_25();
   }

   private void uScript_GraphEvents_uScriptDestroy_25(object o, System.EventArgs e)
   {
      Relay_uScriptDestroy_25();
   }

}
