/*
 * Moves a GameObject up and down to follow the number shown in a UILabel. Each time the owner's
 * uScript_Update component raises OnUpdate, the label text is read and checked by three
 * string-switch nodes against the case strings "0" to "10". Each matching case runs its own
 * multiply node, which has a fixed A value from 0 to 10 and takes the public stepsize as B. The
 * result becomes the Y of a vector whose X and Z stay 0, and that vector is handed to a
 * set-position node for move_Target. SetParent must run first so owner_Connection_6 holds the
 * GameObject that carries uScript_Update; OnEnable and Start subscribe, OnDisable unsubscribes,
 * and m_RegisteredForEvents guards against hooking up twice.
 */
using System;                                           // System namespace is the core implementation of the platform.
using System.Collections;                               // Used for IEnumerator functions.
using System.Collections.Generic;                       // Used for Generic List
using System.Linq;						                // Used for Generic/Linq List
using UnityEngine;                                      // Access to the Unity API.
using UnityEngine.EventSystems;                         // Access to the UGUI Event System
using UnityEngine.UI;                                   // Access to the UGUI API

/// <summary>
/// Each logic node lives in its own field, and its inputs and outputs live in separate fields that
/// share the node's number as a suffix. Relay methods copy those fields into the node's In call and
/// copy results back out, so a node's state persists between frames.
/// </summary>
[NodePath("Graphs")]
[FriendlyName("Untitled","")]
[System.Serializable]
public class test_compnent_value : uScriptLogic
{
   
   /// <summary>
   /// Set by SetParent; SyncUnityHooks copies it into owner_Connection_6, which is where the update
   /// events come from.
   /// </summary>
   private UnityEngine.GameObject parentGameObject;
   private uScript_GUI thisScriptsOnGuiListener;
   /// <summary>
   /// True after Start or OnEnable and false after OnDisable. While it is false, the hook-up code
   /// subscribes again and SyncUnityHooks repeats the GameObject.Find lookup.
   /// </summary>
   private bool m_RegisteredForEvents = false;

   /// <summary>
   /// Holds the UILabel that is read every frame; it can be assigned from outside, otherwise
   /// SyncUnityHooks looks it up by hierarchy path.
   /// </summary>
   public UnityEngine.GameObject getobject;
   private UnityEngine.GameObject getobject_previous;
   /// <summary>
   /// Built in Relay_In_43 as (0, movesize, 0) and read by Relay_In_46 as the position to apply.
   /// </summary>
   private Vector3 local_movingsize_v3_UnityEngine_Vector3 = new Vector3( 0f , 0f , 0f );
   /// <summary>
   /// Product written by whichever multiply relay ran last; Relay_In_43 reads it as the Y value.
   /// </summary>
   private float local_movesize_System_Single;
   // System.Single
   public float stepsize = (float) 14;
   // pointer to script instanced logic node
   private uScriptCon_StringSwitch logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_2 = new uScriptCon_StringSwitch( );
   // pointer to script instanced logic node
   private uScriptCon_StringSwitch logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_4 = new uScriptCon_StringSwitch( );
   // pointer to script instanced logic node
   private uScriptCon_StringSwitch logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_5 = new uScriptCon_StringSwitch( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_9 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_15 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_18 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_19 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_24 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_29 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_30 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_32 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_35 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_39 = new uScriptAct_MultiplyFloat_v2( );
   // pointer to script instanced logic node
   private uScriptAct_MultiplyFloat_v2 logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_41 = new uScriptAct_MultiplyFloat_v2( );
   /// <summary>
   /// Fixed A per multiply node, matching the number of the case string that reaches it: 9→0, 15→1,
   /// 18→2, 19→3, 32→4, 29→5, 24→6, 30→7, 41→8, 39→9, 35→10. Each B is replaced by stepsize before
   /// every call, so B's initial 0 never reaches a node.
   /// </summary>
   private float logic_uScriptAct_MultiplyFloat_v2_A_9 = (float) 0;
   private float logic_uScriptAct_MultiplyFloat_v2_B_9 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_9 = true;
   /// <summary>
   /// Filled through the out parameters of each In call; only FloatResult is passed on to
   /// local_movesize_System_Single.
   /// </summary>
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_9;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_9;
   private float logic_uScriptAct_MultiplyFloat_v2_A_15 = (float)1;
   private float logic_uScriptAct_MultiplyFloat_v2_B_15 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_15 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_15;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_15;
   private float logic_uScriptAct_MultiplyFloat_v2_A_18 = (float)2;
   private float logic_uScriptAct_MultiplyFloat_v2_B_18 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_18 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_18;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_18;
   private float logic_uScriptAct_MultiplyFloat_v2_A_19 = (float)3;
   private float logic_uScriptAct_MultiplyFloat_v2_B_19 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_19 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_19;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_19;
   private float logic_uScriptAct_MultiplyFloat_v2_A_24 = (float)6;
   private float logic_uScriptAct_MultiplyFloat_v2_B_24 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_24 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_24;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_24;
   private float logic_uScriptAct_MultiplyFloat_v2_A_29 = (float)5;
   private float logic_uScriptAct_MultiplyFloat_v2_B_29 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_29 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_29;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_29;
   private float logic_uScriptAct_MultiplyFloat_v2_A_30 = (float)7;
   private float logic_uScriptAct_MultiplyFloat_v2_B_30 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_30 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_30;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_30;
   private float logic_uScriptAct_MultiplyFloat_v2_A_32 = (float)4;
   private float logic_uScriptAct_MultiplyFloat_v2_B_32 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_32 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_32;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_32;
   private float logic_uScriptAct_MultiplyFloat_v2_A_35 = (float)10;
   private float logic_uScriptAct_MultiplyFloat_v2_B_35 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_35 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_35;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_35;
   private float logic_uScriptAct_MultiplyFloat_v2_A_39 = (float)9;
   private float logic_uScriptAct_MultiplyFloat_v2_B_39 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_39 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_39;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_39;
   private float logic_uScriptAct_MultiplyFloat_v2_A_41 = (float)8;
   private float logic_uScriptAct_MultiplyFloat_v2_B_41 = (float) 0;
   private bool logic_uScriptAct_MultiplyFloat_v2_Out_41 = true;
   private float logic_uScriptAct_MultiplyFloat_v2_FloatResult_41;
   private int logic_uScriptAct_MultiplyFloat_v2_IntResult_41;
   // pointer to script instanced logic node
   private uScriptAct_SetComponentsVector3 logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_43 = new uScriptAct_SetComponentsVector3( );
   /// <summary>
   /// Receives the vector produced by node 43 and is copied straight into
   /// local_movingsize_v3_UnityEngine_Vector3.
   /// </summary>
   private UnityEngine.Vector3 logic_uScriptAct_SetComponentsVector3_OutputVector3_43;
   /// <summary>
   /// Nothing in this class reassigns X or Z, so the output vector always has X = 0 and Z = 0 and
   /// only Y follows the label.
   /// </summary>
   private float logic_uScriptAct_SetComponentsVector3_X_43 = (float) 0;
   private float logic_uScriptAct_SetComponentsVector3_Y_43 = (float) 0;
   private float logic_uScriptAct_SetComponentsVector3_Z_43 = (float) 0;
   private bool logic_uScriptAct_SetComponentsVector3_Out_43 = true;
   // pointer to script instanced logic node
   private uScriptAct_SetGameObjectPosition logic_uScriptAct_SetGameObjectPosition_uScriptAct_SetGameObjectPosition_46 = new uScriptAct_SetGameObjectPosition( );
   /// <summary>
   /// The object whose position is set; Relay_In_46 copies it into slot 0 of the target array each
   /// time the chain reaches it.
   /// </summary>
   public UnityEngine.GameObject move_Target;
   private UnityEngine.GameObject move_Target_previous;
   // uScriptAct_SetGameObjectPosition.Target cannot be null.
   // uScriptAct_SetGameObjectPosition.Position cannot be null.
   private UnityEngine.GameObject[] logic_uScriptAct_SetGameObjectPosition_Target_46 = new UnityEngine.GameObject[] {};
   /// <summary>
   /// Overwritten with the computed vector just before every call to node 46.
   /// </summary>
   private UnityEngine.Vector3 logic_uScriptAct_SetGameObjectPosition_Position_46 = new Vector3( );
   /// <summary>
   /// Node 46 receives AsOffset false and AsLocal true on every call.
   /// </summary>
   private bool logic_uScriptAct_SetGameObjectPosition_AsOffset_46 = (bool) false;
   private bool logic_uScriptAct_SetGameObjectPosition_AsLocal_46 = (bool) true;
   private bool logic_uScriptAct_SetGameObjectPosition_Out_46 = true;
   //owner nodes
   private UnityEngine.GameObject owner_Connection_6 ;
   /// <summary>
   /// Value that Set_Refresh writes into the label's text; Get_Refresh reads the label directly and
   /// does not touch this field.
   /// </summary>
   private string property_text_Detox_ScriptEditor_Parameter_text_1 = string.Empty;
   //event nodes

   private string[] logic_uScriptCon_StringSwitch_Targets_2 = new string[] {};

   /// <summary>
   /// Cases A–D of switch 2 are "0"–"3". Relay_In_2 sends AMatch to node 9, BMatch to 15, CMatch to
   /// 18 and DMatch to 19.
   /// </summary>
   private string logic_uScriptCon_StringSwitch_A_2 = (string) "0";
   private string logic_uScriptCon_StringSwitch_B_2 = (string) "1";
   private string logic_uScriptCon_StringSwitch_C_2 = (string) "2";
   private string logic_uScriptCon_StringSwitch_D_2 = (string) "3";
   private bool logic_uScriptCon_StringSwitch_None_2 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_Any_2 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_All_2 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_AMatch_2 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_BMatch_2 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_CMatch_2 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_DMatch_2 = (bool) true;

   private string[] logic_uScriptCon_StringSwitch_Targets_4 = new string[] {};

   /// <summary>
   /// Cases A–D of switch 4 are "4"–"7". Relay_In_4 sends them to nodes 32, 29, 24 and 30, so the
   /// node numbers do not follow the case order.
   /// </summary>
   private string logic_uScriptCon_StringSwitch_A_4 = (string) "4";
   private string logic_uScriptCon_StringSwitch_B_4 = (string) "5";
   private string logic_uScriptCon_StringSwitch_C_4 = (string) "6";
   private string logic_uScriptCon_StringSwitch_D_4 = (string) "7";
   private bool logic_uScriptCon_StringSwitch_None_4 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_Any_4 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_All_4 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_AMatch_4 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_BMatch_4 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_CMatch_4 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_DMatch_4 = (bool) true;

   private string[] logic_uScriptCon_StringSwitch_Targets_5 = new string[] {};

   /// <summary>
   /// Cases A–C of switch 5 are "8", "9" and "10", sent to nodes 41, 39 and 35. Case D repeats "7",
   /// but Relay_In_5 never reads DMatch, so text "7" moves the target only through switch 4.
   /// </summary>
   private string logic_uScriptCon_StringSwitch_A_5 = (string) "8";
   private string logic_uScriptCon_StringSwitch_B_5 = (string) "9";
   private string logic_uScriptCon_StringSwitch_C_5 = (string) "10";
   private string logic_uScriptCon_StringSwitch_D_5 = (string) "7";
   private bool logic_uScriptCon_StringSwitch_None_5 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_Any_5 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_All_5 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_AMatch_5 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_BMatch_5 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_CMatch_5 = (bool) true;
   private bool logic_uScriptCon_StringSwitch_DMatch_5 = (bool) true;
   //functions
   private string property_text_Detox_ScriptEditor_Parameter_text_1_Get_Refresh()
   {  
      // Returns the label's text, or string.Empty when getobject is null or has no UILabel, so the
      // switches always receive a non-null string. It is called three times per update, once for
      // each switch.
      UILabel getValue = null;
      if (getobject != null)
      {
         getValue = getobject.GetComponent<UILabel>();
      }
      if (null != getValue)
      {
         return getValue.text;
      }
      return string.Empty;
   }
   
   /// <summary>
   /// Copies the text field into the label, doing nothing when getobject is null or has no UILabel.
   /// </summary>
   private void property_text_Detox_ScriptEditor_Parameter_text_1_Set_Refresh()
   {
      UILabel setValue = null;
      if (getobject != null)
      {
         setValue = getobject.GetComponent<UILabel>();
      }
      if (null != setValue)
      {
        setValue.text = property_text_Detox_ScriptEditor_Parameter_text_1; 
      }
   }
   
   /// <summary>
   /// Called from Start. It resolves the label object and the owner, then subscribes the three
   /// update handlers.
   /// </summary>
   private void SyncUnityHooks()
   {
      SyncEventListeners();
    
      // member will not be assigned for cases when connection is coming from a property
      // this could result in a null connection in a multi-scene context
      if ( null == getobject || false == m_RegisteredForEvents )
      {
         // Runs when getobject is null or the flag is false, so a false flag replaces even an
         // assigned reference. If the path is not found, Find returns null and Get_Refresh then
         // yields string.Empty.
         getobject = (UnityEngine.GameObject) UnityEngine.GameObject.Find( "/UI Root/01_InGameUI/03_UserHands/100_DIrecting/03_cost_gauge 1/01_ManaLabel" );
      }
      
      // Only records the current reference; no other code here compares against the stored value.
      if ( getobject_previous!= getobject || false == m_RegisteredForEvents )
      {
         getobject_previous = getobject;
      }
      
      if ( move_Target_previous != move_Target || false == m_RegisteredForEvents )
      {
         move_Target_previous = move_Target;
      }
      // member will not be assigned for cases when connection is coming from a property
      // this could result in a null connection in a multi-scene context
      if ( null == owner_Connection_6 || false == m_RegisteredForEvents )
      {
         // Resets the owner to the parent and adds a uScript_Update component if none exists, so
         // any non-null parent ends up with an event source.
         owner_Connection_6 = parentGameObject;
         
         uScript_Update component = null;
         if ( null != owner_Connection_6 )
         {
            component = owner_Connection_6.GetComponent<uScript_Update>();
            if ( null == component )
            {
               component = owner_Connection_6.AddComponent<uScript_Update>();
            }
         }
         if ( null != component )
         {
            // Each pass through here adds another subscription. Since += stacks handlers, a second
            // pass would make Relay_OnUpdate_0 run twice per frame, which is why the flag check
            // above matters.
            component.OnUpdate += Instance_OnUpdate_0;
            component.OnLateUpdate += Instance_OnLateUpdate_0;
            component.OnFixedUpdate += Instance_OnFixedUpdate_0;
         }
      }
      
   }
   
   /// <summary>
   /// Called from OnEnable. Unlike SyncUnityHooks it does no Find and does not reassign the owner,
   /// so it subscribes only if owner_Connection_6 is already set by SetParent or an earlier sync,
   /// and only while the flag is false.
   /// </summary>
   private void RegisterForUnityHooks()
   {
      SyncEventListeners();
    
      if ( getobject_previous!= getobject || false == m_RegisteredForEvents )
      {
         getobject_previous = getobject;
      }
      
      if ( move_Target_previous != move_Target || false == m_RegisteredForEvents )
      {
         move_Target_previous = move_Target;
      }
      // member will not be assigned for cases when connection is coming from a property
      // this could result in a null connection in a multi-scene context
      uScript_Update component_Instance_OnUpdate_0 = null;
      uScript_Update component_Instance_OnLateUpdate_0 = null;
      uScript_Update component_Instance_OnFixedUpdate_0 = null;
      if ( false == m_RegisteredForEvents &&
        null != owner_Connection_6 )
      {
         // GetComponent returns the first uScript_Update on the owner, so all three lookups
         // resolve to the same component. AddComponent runs at most on the first lookup, and the
         // later lookups find the component it added.
         component_Instance_OnUpdate_0 = owner_Connection_6.GetComponent<uScript_Update>();
         if ( null == component_Instance_OnUpdate_0 )
         {
            component_Instance_OnUpdate_0 = owner_Connection_6.AddComponent<uScript_Update>();
         }
      
         component_Instance_OnLateUpdate_0 = owner_Connection_6.GetComponent<uScript_Update>();
         if ( null == component_Instance_OnLateUpdate_0 )
         {
            component_Instance_OnLateUpdate_0 = owner_Connection_6.AddComponent<uScript_Update>();
         }
      
         component_Instance_OnFixedUpdate_0 = owner_Connection_6.GetComponent<uScript_Update>();
         if ( null == component_Instance_OnFixedUpdate_0 )
         {
            component_Instance_OnFixedUpdate_0 = owner_Connection_6.AddComponent<uScript_Update>();
         }
      
         if ( null != component_Instance_OnUpdate_0 )
         {
            component_Instance_OnUpdate_0.OnUpdate += Instance_OnUpdate_0;
         }
      
         if ( null != component_Instance_OnLateUpdate_0 )
         {
            component_Instance_OnLateUpdate_0.OnLateUpdate += Instance_OnLateUpdate_0;
         }
      
         if ( null != component_Instance_OnFixedUpdate_0 )
         {
            component_Instance_OnFixedUpdate_0.OnFixedUpdate += Instance_OnFixedUpdate_0;
         }
      
      }
   }
   
   /// <summary>
   /// Empty; it is still called from both hook-up methods and from Update.
   /// </summary>
   private void SyncEventListeners()
   {
   }
      
   /// <summary>
   /// Removes one subscription of each handler. C# ignores -= for a handler that is not subscribed,
   /// so calling this when nothing was hooked up has no effect.
   /// </summary>
   private void UnregisterEventListeners()
   {
      // member will not be assigned for cases when connection is coming from a property
      // this could result in a null connection in a multi-scene context
      uScript_Update component_Instance_OnUpdate_0 = null;
      // The lookups below use GetComponent only and never add a component, so an owner without
      // uScript_Update is skipped.
      if ( null != owner_Connection_6 )
      {
         component_Instance_OnUpdate_0 = owner_Connection_6.GetComponent<uScript_Update>();
      }
      if ( null != component_Instance_OnUpdate_0 )
      {
         component_Instance_OnUpdate_0.OnUpdate -= Instance_OnUpdate_0;
      }
      // member will not be assigned for cases when connection is coming from a property
      // this could result in a null connection in a multi-scene context
      uScript_Update component_Instance_OnLateUpdate_0 = null;
      if ( null != owner_Connection_6 )
      {
         component_Instance_OnLateUpdate_0 = owner_Connection_6.GetComponent<uScript_Update>();
      }
      if ( null != component_Instance_OnLateUpdate_0 )
      {
         component_Instance_OnLateUpdate_0.OnLateUpdate -= Instance_OnLateUpdate_0;
      }
      // member will not be assigned for cases when connection is coming from a property
      // this could result in a null connection in a multi-scene context
      uScript_Update component_Instance_OnFixedUpdate_0 = null;
      if ( null != owner_Connection_6 )
      {
         component_Instance_OnFixedUpdate_0 = owner_Connection_6.GetComponent<uScript_Update>();
      }
      if ( null != component_Instance_OnFixedUpdate_0 )
      {
         component_Instance_OnFixedUpdate_0.OnFixedUpdate -= Instance_OnFixedUpdate_0;
      }
   }

   // Use this for initialization
   public override void SetParent(GameObject g) 
   {
      // Stores g and gives it to every node. The owner field is set last, so RegisterForUnityHooks
      // can find it on a later OnEnable.
      parentGameObject = g;
      logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_2.SetParent(g);
      logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_4.SetParent(g);
      logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_5.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_9.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_15.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_18.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_19.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_24.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_29.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_30.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_32.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_35.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_39.SetParent(g);
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_41.SetParent(g);
      logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_43.SetParent(g);
      logic_uScriptAct_SetGameObjectPosition_uScriptAct_SetGameObjectPosition_46.SetParent(g);
      owner_Connection_6 = parentGameObject;
   }
   /// <summary>
   /// Empty; all setup happens in SetParent, Start and OnEnable.
   /// </summary>
   public void Awake()
   {
      
   }
   
   // Use this for initialization
   public void Start()
   {
      // The flag is set only after the sync, so the sync still sees the flag's earlier value when
      // deciding whether to Find and subscribe.
      SyncUnityHooks();
      m_RegisteredForEvents = true;
   }
   
   public void OnEnable()
   {
      // The flag is raised after registering so that a later Start sees it set and skips a second
      // subscription.
      RegisterForUnityHooks();
      m_RegisteredForEvents = true;
   }
   
   public void OnDisable()
   {
      // Clearing the flag lets the next OnEnable subscribe again and lets the next sync repeat the
      // lookup.
      UnregisterEventListeners();
      m_RegisteredForEvents = false;
   }
   
   // Update is called once per frame
   public void Update()
   {
      // Does no graph work itself; the label-to-position chain is driven by the OnUpdate event of
      // uScript_Update, not by this method.
      SyncEventListeners();
   }
   
   public void OnDestroy()
   {
   }
   //event relays
   
   void Instance_OnUpdate_0(object o, System.EventArgs e)
   {
      // Event handlers only forward to the matching relay method, discarding the sender and event
      // arguments.
      Relay_OnUpdate_0();
   }
   void Instance_OnLateUpdate_0(object o, System.EventArgs e)
   {
      Relay_OnLateUpdate_0();
   }
   void Instance_OnFixedUpdate_0(object o, System.EventArgs e)
   {
      Relay_OnFixedUpdate_0();
   }
   /// <summary>
   /// Runs the three switches in order 2, 4, 5 on every OnUpdate, and each one re-reads the label
   /// text on its own.
   /// </summary>
   void Relay_OnUpdate_0()
   {
      {
         Relay_In_2();
      }
      {
         Relay_In_4();
      }
      {
         Relay_In_5();
      }
   }
   
   /// <summary>
   /// Subscribed to OnLateUpdate and OnFixedUpdate but empty, so those events do nothing.
   /// </summary>
   void Relay_OnLateUpdate_0()
   {
   }
   
   void Relay_OnFixedUpdate_0()
   {
   }
   void Relay_In_2()
   {
      {
         // Keeps the targets array at length 1 and overwrites slot 0 with the fresh label text
         // every frame, so the array never grows.
         int index = 0;
         if ( logic_uScriptCon_StringSwitch_Targets_2.Length <= index )
         {
            Array.Resize<string>(ref logic_uScriptCon_StringSwitch_Targets_2, index + 1);
         }
         logic_uScriptCon_StringSwitch_Targets_2[index++] = (string) property_text_Detox_ScriptEditor_Parameter_text_1_Get_Refresh( );
      }
      // The four case strings are passed on every call; only Targets changes between frames.
      logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_2.In(logic_uScriptCon_StringSwitch_Targets_2, logic_uScriptCon_StringSwitch_A_2, logic_uScriptCon_StringSwitch_B_2, logic_uScriptCon_StringSwitch_C_2, logic_uScriptCon_StringSwitch_D_2);
      {
         bool test = logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_2.AMatch;
         bool test2 =logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_2.BMatch;
         bool test3 =logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_2.CMatch;
         bool test4 =logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_2.DMatch;
         // The matches are tested with separate ifs rather than else-if. If several match in one
         // pass, each chain runs in turn and the last one decides the final position. For example,
         // text "2" sets CMatch, which runs Relay_In_18 with A = 2.
         if ( test )
         {
            Relay_In_9();
         }
         if ( test2 )
         {
            Relay_In_15();
         }
         if ( test3 )
         {
            Relay_In_18();
         }
         if ( test4 )
         {
            Relay_In_19();
         }
      }
   }
   
   void Relay_In_4()
   {
      {
         int index = 0;
         if ( logic_uScriptCon_StringSwitch_Targets_4.Length <= index )
         {
            Array.Resize<string>(ref logic_uScriptCon_StringSwitch_Targets_4, index + 1);
         }
         logic_uScriptCon_StringSwitch_Targets_4[index++] = (string) property_text_Detox_ScriptEditor_Parameter_text_1_Get_Refresh( );
      }
      logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_4.In(logic_uScriptCon_StringSwitch_Targets_4, logic_uScriptCon_StringSwitch_A_4, logic_uScriptCon_StringSwitch_B_4, logic_uScriptCon_StringSwitch_C_4, logic_uScriptCon_StringSwitch_D_4);
      {
         bool test = logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_4.AMatch;
         bool test2 =logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_4.BMatch;
         bool test3 =logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_4.CMatch;
         bool test4 =logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_4.DMatch;
         // Text "4" reaches node 32 (A = 4), "5" reaches 29, "6" reaches 24 and "7" reaches 30.
         if ( test )
         {
            Relay_In_32();
         }
         if ( test2 )
         {
            Relay_In_29();
         }
         if ( test3 )
         {
            Relay_In_24();
         }
         if ( test4 )
         {
            Relay_In_30();
         }
      }
   }
   
   void Relay_In_5()
   {
      {
         int index = 0;
         if ( logic_uScriptCon_StringSwitch_Targets_5.Length <= index )
         {
            Array.Resize<string>(ref logic_uScriptCon_StringSwitch_Targets_5, index + 1);
         }
         logic_uScriptCon_StringSwitch_Targets_5[index++] = (string) property_text_Detox_ScriptEditor_Parameter_text_1_Get_Refresh( );
      }
      logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_5.In(logic_uScriptCon_StringSwitch_Targets_5, logic_uScriptCon_StringSwitch_A_5, logic_uScriptCon_StringSwitch_B_5, logic_uScriptCon_StringSwitch_C_5, logic_uScriptCon_StringSwitch_D_5);
      {
         // DMatch is not read here, so switch 5's "7" case never triggers anything.
         bool test = logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_5.AMatch;
         bool test2 =logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_5.BMatch;
         bool test3 =logic_uScriptCon_StringSwitch_uScriptCon_StringSwitch_5.CMatch;
         if ( test )
         {
            Relay_In_41();
         }
         if ( test2 )
         {
            Relay_In_39();
         }
         if ( test3 )
         {
            Relay_In_35();
         }
      }
   }
   
   /// <summary>
   /// Node 9 has A = 0, so text "0" gives a Y of 0 whatever stepsize is.
   /// </summary>
   void Relay_In_9()
   {
      // stepsize is read on every call, so changing it takes effect the next time the label is
      // checked.
      logic_uScriptAct_MultiplyFloat_v2_B_9 = (float) stepsize;
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_9.In(logic_uScriptAct_MultiplyFloat_v2_A_9, logic_uScriptAct_MultiplyFloat_v2_B_9, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_9, out logic_uScriptAct_MultiplyFloat_v2_IntResult_9);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_9;
      // The chain continues to the vector node only when the multiply node reports Out.
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_9.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_15()
   {
      // A is 1 here, so text "1" gives Y = stepsize, which is 14 by default.
      logic_uScriptAct_MultiplyFloat_v2_B_15 = (float) stepsize;
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_15.In(logic_uScriptAct_MultiplyFloat_v2_A_15, logic_uScriptAct_MultiplyFloat_v2_B_15, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_15, out logic_uScriptAct_MultiplyFloat_v2_IntResult_15);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_15;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_15.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_18()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_18 = (float) stepsize;
      // A = 2: text "2" with stepsize 14 gives Y = 28.
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_18.In(logic_uScriptAct_MultiplyFloat_v2_A_18, logic_uScriptAct_MultiplyFloat_v2_B_18, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_18, out logic_uScriptAct_MultiplyFloat_v2_IntResult_18);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_18;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_18.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_19()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_19 = (float) stepsize;
      // A = 3: text "3" with stepsize 14 gives Y = 42.
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_19.In(logic_uScriptAct_MultiplyFloat_v2_A_19, logic_uScriptAct_MultiplyFloat_v2_B_19, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_19, out logic_uScriptAct_MultiplyFloat_v2_IntResult_19);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_19;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_19.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_24()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_24 = (float) stepsize;
      // A = 6, reached from switch 4's CMatch: text "6" with stepsize 14 gives Y = 84.
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_24.In(logic_uScriptAct_MultiplyFloat_v2_A_24, logic_uScriptAct_MultiplyFloat_v2_B_24, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_24, out logic_uScriptAct_MultiplyFloat_v2_IntResult_24);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_24;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_24.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_29()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_29 = (float) stepsize;
      // A = 5, reached from switch 4's BMatch.
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_29.In(logic_uScriptAct_MultiplyFloat_v2_A_29, logic_uScriptAct_MultiplyFloat_v2_B_29, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_29, out logic_uScriptAct_MultiplyFloat_v2_IntResult_29);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_29;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_29.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_30()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_30 = (float) stepsize;
      // A = 7, reached from switch 4's DMatch; this is the only route for text "7".
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_30.In(logic_uScriptAct_MultiplyFloat_v2_A_30, logic_uScriptAct_MultiplyFloat_v2_B_30, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_30, out logic_uScriptAct_MultiplyFloat_v2_IntResult_30);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_30;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_30.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_32()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_32 = (float) stepsize;
      // A = 4, reached from switch 4's AMatch: text "4" with stepsize 14 gives Y = 56.
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_32.In(logic_uScriptAct_MultiplyFloat_v2_A_32, logic_uScriptAct_MultiplyFloat_v2_B_32, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_32, out logic_uScriptAct_MultiplyFloat_v2_IntResult_32);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_32;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_32.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_35()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_35 = (float) stepsize;
      // A = 10, reached from switch 5's CMatch: text "10" with stepsize 14 gives Y = 140.
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_35.In(logic_uScriptAct_MultiplyFloat_v2_A_35, logic_uScriptAct_MultiplyFloat_v2_B_35, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_35, out logic_uScriptAct_MultiplyFloat_v2_IntResult_35);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_35;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_35.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_39()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_39 = (float) stepsize;
      // A = 9, reached from switch 5's BMatch.
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_39.In(logic_uScriptAct_MultiplyFloat_v2_A_39, logic_uScriptAct_MultiplyFloat_v2_B_39, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_39, out logic_uScriptAct_MultiplyFloat_v2_IntResult_39);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_39;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_39.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_41()
   {
      logic_uScriptAct_MultiplyFloat_v2_B_41 = (float) stepsize;
      // A = 8, reached from switch 5's AMatch.
      logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_41.In(logic_uScriptAct_MultiplyFloat_v2_A_41, logic_uScriptAct_MultiplyFloat_v2_B_41, out logic_uScriptAct_MultiplyFloat_v2_FloatResult_41, out logic_uScriptAct_MultiplyFloat_v2_IntResult_41);
      local_movesize_System_Single = (float) logic_uScriptAct_MultiplyFloat_v2_FloatResult_41;
      if ( logic_uScriptAct_MultiplyFloat_v2_uScriptAct_MultiplyFloat_v2_41.Out )
      {
         Relay_In_43();
      }
   }
   
   void Relay_In_43()
   {
      // Only Y takes the product. Text "3" with stepsize 14 therefore gives the vector (0, 42, 0).
      logic_uScriptAct_SetComponentsVector3_Y_43 = (float) local_movesize_System_Single;
      logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_43.In(logic_uScriptAct_SetComponentsVector3_X_43, logic_uScriptAct_SetComponentsVector3_Y_43, logic_uScriptAct_SetComponentsVector3_Z_43, out logic_uScriptAct_SetComponentsVector3_OutputVector3_43);
      local_movingsize_v3_UnityEngine_Vector3 = logic_uScriptAct_SetComponentsVector3_OutputVector3_43;
      // Position is set only when node 43 reports Out.
      if ( logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_43.Out )
      {
         Relay_In_46();
      }
   }
   
   void Relay_In_46()
   {
      {
         int index = 0;
         // Only refreshes the stored reference; the array slot below is what node 46 actually
         // receives.
         if ( move_Target_previous != move_Target || false == m_RegisteredForEvents )
         {
            move_Target_previous = move_Target;
         }
         // Grows the target array to one slot on first use, then reuses that slot, so only
         // move_Target is ever moved.
         if ( logic_uScriptAct_SetGameObjectPosition_Target_46.Length <= index )
         {
            Array.Resize<UnityEngine.GameObject>(ref logic_uScriptAct_SetGameObjectPosition_Target_46, index + 1);
         }
         logic_uScriptAct_SetGameObjectPosition_Target_46[index++] = move_Target;
      }
      logic_uScriptAct_SetGameObjectPosition_Position_46 = local_movingsize_v3_UnityEngine_Vector3;
      // With AsOffset false and AsLocal true, the vector is passed as a local position. Nothing
      // runs after this call.
      logic_uScriptAct_SetGameObjectPosition_uScriptAct_SetGameObjectPosition_46.In(logic_uScriptAct_SetGameObjectPosition_Target_46, logic_uScriptAct_SetGameObjectPosition_Position_46, logic_uScriptAct_SetGameObjectPosition_AsOffset_46, logic_uScriptAct_SetGameObjectPosition_AsLocal_46);
      // flow not connected.
   }
   
}
