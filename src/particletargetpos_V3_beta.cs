/*
 * Each frame, an update event from the object named "lazerdummy" drives a chain that reads the
 * world positions of effect_Body, BoddyEnd and Target. It divides the root-to-Target distance by
 * the root-to-BoddyEnd length and sets the Z scale of scaleBody from that ratio. At a ratio of 1
 * or more, it also turns rotarion_root toward Target and then rotates it by offset or by its
 * inverse, depending on the X positions; between -1 and 1 the scale goes back to (1, 1, 1). Start
 * fills the references by object name, and OnEnable, Start and Update subscribe the event
 * handlers, which OnDisable removes. The Relay methods take no arguments and pass values only
 * through fields, so each one has to run after the step that fills the fields it reads.
 */
using System;


[System.Serializable]
[NodePath("Graphs")]
[FriendlyNameAttribute("Untitled", "")]
public class particletargetpos_V3_beta : uScriptLogic
{

    /// <summary>
    /// Its world position marks the far end of the body. The distance from effect_Body to this
    /// point is the divisor of the scale ratio, so the two must not sit at the same spot if the
    /// ratio is to mean anything.
    /// </summary>
    public UnityEngine.Transform BoddyEnd;
    /// <summary>
    /// This is the root of both measurements, since both distances start at its world position.
    /// Start looks it up by the name "effect_Body", the same name used to fill scaleBody and
    /// rotarion_root.
    /// </summary>
    public UnityEngine.Transform effect_Body;
    /// <summary>
    /// Holds the X of rotarion_root's world position. Relay_In_42 sets it just before Relay_In_46
    /// compares it.
    /// </summary>
    private float local__rootpos_X_System_Single = (float) 0;
    /// <summary>
    /// Holds the X of Target's position. Relay_In_43 writes it after Relay_In_46 has already run in
    /// the same pass, so the comparison sees the value from the previous update, which is 0 on the
    /// first one.
    /// </summary>
    private float local__targetpos_X_System_Single = (float) 0;
    /// <summary>
    /// Holds the distance from effect_Body to BoddyEnd, set by Relay_In_18 and used as the divisor
    /// in Relay_In_0.
    /// </summary>
    private float local_body_size_X_System_Single = (float) 0;
    /// <summary>
    /// Holds the distance from effect_Body to Target, set by Relay_In_17 and used as the dividend
    /// in Relay_In_0.
    /// </summary>
    private float local_Distance_System_Single = (float) 0;
    /// <summary>
    /// Holds rotarion_root's position as read by Relay_In_39. Only its X component is used
    /// afterward.
    /// </summary>
    private UnityEngine.Vector3 local__root_Pos_UnityEngine_Vector3 = new UnityEngine.Vector3( (float) 0, (float) 0, (float) 0);
    /// <summary>
    /// LookAt turns this object toward Target, and then offset or its inverse rotates it. It must
    /// be set before an update reaches a ratio of 1 or more, because the look and rotate steps call
    /// GetComponent on it.
    /// </summary>
    public UnityEngine.GameObject rotarion_root;
    private UnityEngine.GameObject rotarion_root_previous;
    /// <summary>
    /// Relay_In_36 sets this object's scale from local_bodyscale. When Start fills it by name, it
    /// is the object named "effect_Body", the same one measured from.
    /// </summary>
    public UnityEngine.GameObject scaleBody;
    private UnityEngine.GameObject scaleBody_previous;
    /// <summary>
    /// Start looks this up under the name "effect_End". Its position is the far end of the measured
    /// distance and the point that LookAt aims rotarion_root at.
    /// </summary>
    public UnityEngine.Transform Target;
    /// <summary>
    /// Holds offset after Relay_In_103 inverts it. Relay_Rotate_109 uses it as Euler angles.
    /// </summary>
    private UnityEngine.Vector3 local_106_UnityEngine_Vector3 = new UnityEngine.Vector3( (float) 0, (float) 0, (float) 0);
    private UnityEngine.Vector3 local_boddy_End_UnityEngine_Vector3 = new UnityEngine.Vector3( (float) 0, (float) 0, (float) 0);
    private UnityEngine.Vector3 local_boddy_Root_UnityEngine_Vector3 = new UnityEngine.Vector3( (float) 0, (float) 0, (float) 0);
    /// <summary>
    /// The scale handed to Relay_In_36. It is (1, 1, ratio) when set by Relay_In_16 and (1, 1, 1)
    /// when set by Relay_In_22.
    /// </summary>
    private UnityEngine.Vector3 local_bodyscale_UnityEngine_Vector3 = new UnityEngine.Vector3( (float) 0, (float) 0, (float) 0);
    private UnityEngine.Vector3 local_Effect_End_UnityEngine_Vector3 = new UnityEngine.Vector3( (float) 0, (float) 0, (float) 0);
    /// <summary>
    /// Holds the ratio of the Target distance to the body length. It starts at 1, Relay_In_0
    /// overwrites it on every update, and Relay_In_8 may overwrite it again.
    /// </summary>
    private float local_scalebodysize_System_Single = (float) 1;
    
    /// <summary>
    /// This node divides the Target distance by the body length in Relay_In_0, and its FloatResult
    /// becomes the ratio.
    /// </summary>
    uScriptAct_DivideFloat logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_0 = new uScriptAct_DivideFloat( );
    System.Single logic_uScriptAct_DivideFloat_A_0 = (float) 0;
    System.Single logic_uScriptAct_DivideFloat_B_0 = (float) 0;
    System.Single logic_uScriptAct_DivideFloat_FloatResult_0;
    System.Int32 logic_uScriptAct_DivideFloat_IntResult_0;
    bool logic_uScriptAct_DivideFloat_Out_0 = true;
    uScriptCon_CompareFloat logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_2 = new uScriptCon_CompareFloat( );
    System.Single logic_uScriptCon_CompareFloat_A_2 = (float) 0;
    /// <summary>
    /// This is the lower threshold for the ratio in Relay_In_2. At -1 or above, the scale is reset;
    /// below -1, the ratio goes through Relay_In_8 before stretching.
    /// </summary>
    System.Single logic_uScriptCon_CompareFloat_B_2 = (float) -1;
    bool logic_uScriptCon_CompareFloat_GreaterThan_2 = true;
    bool logic_uScriptCon_CompareFloat_GreaterThanOrEqualTo_2 = true;
    bool logic_uScriptCon_CompareFloat_EqualTo_2 = true;
    bool logic_uScriptCon_CompareFloat_NotEqualTo_2 = true;
    bool logic_uScriptCon_CompareFloat_LessThanOrEqualTo_2 = true;
    bool logic_uScriptCon_CompareFloat_LessThan_2 = true;
    /// <summary>
    /// Relay_In_8 applies this node to the ratio only when the ratio is below -1. Its output
    /// replaces local_scalebodysize.
    /// </summary>
    uScriptAct_InvertFloat logic_uScriptAct_InvertFloat_uScriptAct_InvertFloat_8 = new uScriptAct_InvertFloat( );
    System.Single logic_uScriptAct_InvertFloat_Target_8 = (float) 0;
    System.Single logic_uScriptAct_InvertFloat_Value_8;
    bool logic_uScriptAct_InvertFloat_Out_8 = true;
    uScriptCon_CompareFloat logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_12 = new uScriptCon_CompareFloat( );
    System.Single logic_uScriptCon_CompareFloat_A_12 = (float) 0;
    /// <summary>
    /// This is the threshold in Relay_In_12. A ratio of 1 or more stretches and aims, and a ratio
    /// of 1 or less continues to Relay_In_2, so a ratio of exactly 1 takes both paths.
    /// </summary>
    System.Single logic_uScriptCon_CompareFloat_B_12 = (float) 1;
    bool logic_uScriptCon_CompareFloat_GreaterThan_12 = true;
    bool logic_uScriptCon_CompareFloat_GreaterThanOrEqualTo_12 = true;
    bool logic_uScriptCon_CompareFloat_EqualTo_12 = true;
    bool logic_uScriptCon_CompareFloat_NotEqualTo_12 = true;
    bool logic_uScriptCon_CompareFloat_LessThanOrEqualTo_12 = true;
    bool logic_uScriptCon_CompareFloat_LessThan_12 = true;
    uScriptAct_SetComponentsVector3 logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_16 = new uScriptAct_SetComponentsVector3( );
    /// <summary>
    /// X and Y stay at 1, so only the Z component of the body scale follows the ratio; Relay_In_16
    /// replaces Z on every call.
    /// </summary>
    System.Single logic_uScriptAct_SetComponentsVector3_X_16 = (float) 1;
    System.Single logic_uScriptAct_SetComponentsVector3_Y_16 = (float) 1;
    System.Single logic_uScriptAct_SetComponentsVector3_Z_16 = (float) 0;
    UnityEngine.Vector3 logic_uScriptAct_SetComponentsVector3_OutputVector3_16;
    bool logic_uScriptAct_SetComponentsVector3_Out_16 = true;
    /// <summary>
    /// This node measures from the root position to Target's position, in Relay_In_17.
    /// </summary>
    uScriptAct_GetVector3Distance logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_17 = new uScriptAct_GetVector3Distance( );
    UnityEngine.Vector3 logic_uScriptAct_GetVector3Distance_A_17 = new UnityEngine.Vector3( );
    UnityEngine.Vector3 logic_uScriptAct_GetVector3Distance_B_17 = new UnityEngine.Vector3( );
    System.Single logic_uScriptAct_GetVector3Distance_Distance_17;
    bool logic_uScriptAct_GetVector3Distance_Out_17 = true;
    /// <summary>
    /// This node measures from the root position to BoddyEnd's position, in Relay_In_18.
    /// </summary>
    uScriptAct_GetVector3Distance logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_18 = new uScriptAct_GetVector3Distance( );
    UnityEngine.Vector3 logic_uScriptAct_GetVector3Distance_A_18 = new UnityEngine.Vector3( );
    UnityEngine.Vector3 logic_uScriptAct_GetVector3Distance_B_18 = new UnityEngine.Vector3( );
    System.Single logic_uScriptAct_GetVector3Distance_Distance_18;
    bool logic_uScriptAct_GetVector3Distance_Out_18 = true;
    uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_21 = new uScriptAct_GetPositionFromTransform( );
    UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_21 = default(UnityEngine.Transform);
    /// <summary>
    /// getLocal is passed as false on every position read, and the same literal is used for the
    /// reads of effect_Body and Target.
    /// </summary>
    System.Boolean logic_uScriptAct_GetPositionFromTransform_getLocal_21 = (bool) false;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_21;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_21;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_21;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_21;
    UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_21;
    bool logic_uScriptAct_GetPositionFromTransform_Out_21 = true;
    uScriptAct_SetComponentsVector3 logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_22 = new uScriptAct_SetComponentsVector3( );
    /// <summary>
    /// All three components stay 1, so Relay_In_22 always produces the unit scale (1, 1, 1).
    /// </summary>
    System.Single logic_uScriptAct_SetComponentsVector3_X_22 = (float) 1;
    System.Single logic_uScriptAct_SetComponentsVector3_Y_22 = (float) 1;
    System.Single logic_uScriptAct_SetComponentsVector3_Z_22 = (float) 1;
    UnityEngine.Vector3 logic_uScriptAct_SetComponentsVector3_OutputVector3_22;
    bool logic_uScriptAct_SetComponentsVector3_Out_22 = true;
    uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_26 = new uScriptAct_GetPositionFromTransform( );
    UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_26 = default(UnityEngine.Transform);
    System.Boolean logic_uScriptAct_GetPositionFromTransform_getLocal_26 = (bool) false;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_26;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_26;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_26;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_26;
    UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_26;
    bool logic_uScriptAct_GetPositionFromTransform_Out_26 = true;
    uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_31 = new uScriptAct_GetPositionFromTransform( );
    UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_31 = default(UnityEngine.Transform);
    System.Boolean logic_uScriptAct_GetPositionFromTransform_getLocal_31 = (bool) false;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_31;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_31;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_31;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_31;
    UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_31;
    bool logic_uScriptAct_GetPositionFromTransform_Out_31 = true;
    uScriptAct_SetGameObjectScale logic_uScriptAct_SetGameObjectScale_uScriptAct_SetGameObjectScale_36 = new uScriptAct_SetGameObjectScale( );
    /// <summary>
    /// The array starts empty, and Relay_In_36 grows it to one slot on its first call.
    /// </summary>
    UnityEngine.GameObject[] logic_uScriptAct_SetGameObjectScale_Target_36 = new UnityEngine.GameObject[] {};
    UnityEngine.Vector3 logic_uScriptAct_SetGameObjectScale_Scale_36 = new UnityEngine.Vector3( );
    bool logic_uScriptAct_SetGameObjectScale_Out_36 = true;
    uScriptAct_GetPositionAndRotation logic_uScriptAct_GetPositionAndRotation_uScriptAct_GetPositionAndRotation_39 = new uScriptAct_GetPositionAndRotation( );
    UnityEngine.GameObject logic_uScriptAct_GetPositionAndRotation_Target_39 = default(UnityEngine.GameObject);
    System.Boolean logic_uScriptAct_GetPositionAndRotation_GetLocal_39 = (bool) false;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionAndRotation_Position_39;
    UnityEngine.Quaternion logic_uScriptAct_GetPositionAndRotation_Rotation_39;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionAndRotation_EulerAngles_39;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionAndRotation_Forward_39;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionAndRotation_Up_39;
    UnityEngine.Vector3 logic_uScriptAct_GetPositionAndRotation_Right_39;
    bool logic_uScriptAct_GetPositionAndRotation_Out_39 = true;
    uScriptAct_GetComponentsVector3 logic_uScriptAct_GetComponentsVector3_uScriptAct_GetComponentsVector3_42 = new uScriptAct_GetComponentsVector3( );
    UnityEngine.Vector3 logic_uScriptAct_GetComponentsVector3_InputVector3_42 = new UnityEngine.Vector3( );
    System.Single logic_uScriptAct_GetComponentsVector3_X_42;
    System.Single logic_uScriptAct_GetComponentsVector3_Y_42;
    System.Single logic_uScriptAct_GetComponentsVector3_Z_42;
    bool logic_uScriptAct_GetComponentsVector3_Out_42 = true;
    uScriptAct_GetComponentsVector3 logic_uScriptAct_GetComponentsVector3_uScriptAct_GetComponentsVector3_43 = new uScriptAct_GetComponentsVector3( );
    UnityEngine.Vector3 logic_uScriptAct_GetComponentsVector3_InputVector3_43 = new UnityEngine.Vector3( );
    System.Single logic_uScriptAct_GetComponentsVector3_X_43;
    System.Single logic_uScriptAct_GetComponentsVector3_Y_43;
    System.Single logic_uScriptAct_GetComponentsVector3_Z_43;
    bool logic_uScriptAct_GetComponentsVector3_Out_43 = true;
    /// <summary>
    /// This node compares rotarion_root's X with the stored Target X in Relay_In_46. Both inputs
    /// are overwritten before each comparison.
    /// </summary>
    uScriptCon_CompareFloat logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_46 = new uScriptCon_CompareFloat( );
    System.Single logic_uScriptCon_CompareFloat_A_46 = (float) 0;
    System.Single logic_uScriptCon_CompareFloat_B_46 = (float) 0;
    bool logic_uScriptCon_CompareFloat_GreaterThan_46 = true;
    bool logic_uScriptCon_CompareFloat_GreaterThanOrEqualTo_46 = true;
    bool logic_uScriptCon_CompareFloat_EqualTo_46 = true;
    bool logic_uScriptCon_CompareFloat_NotEqualTo_46 = true;
    bool logic_uScriptCon_CompareFloat_LessThanOrEqualTo_46 = true;
    bool logic_uScriptCon_CompareFloat_LessThan_46 = true;
    /// <summary>
    /// These Euler angles are added after LookAt, relative to the object's own axes. The value is
    /// used as-is when the root X is below the stored Target X and inverted otherwise. LookAt
    /// resets the rotation first on every pass, so the offset does not build up across updates.
    /// </summary>
    public UnityEngine.Vector3 offset = new UnityEngine.Vector3( (float) 0, (float) 0, (float) 0);
    /// <summary>
    /// All three Ignore flags stay false, so every axis of offset is inverted.
    /// </summary>
    uScriptAct_InvertVector3 logic_uScriptAct_InvertVector3_uScriptAct_InvertVector3_103 = new uScriptAct_InvertVector3( );
    UnityEngine.Vector3 logic_uScriptAct_InvertVector3_Target_103 = new UnityEngine.Vector3( );
    System.Boolean logic_uScriptAct_InvertVector3_IgnoreX_103 = (bool) false;
    System.Boolean logic_uScriptAct_InvertVector3_IgnoreY_103 = (bool) false;
    System.Boolean logic_uScriptAct_InvertVector3_IgnoreZ_103 = (bool) false;
    UnityEngine.Vector3 logic_uScriptAct_InvertVector3_Value_103;
    bool logic_uScriptAct_InvertVector3_Out_103 = true;
    /// <summary>
    /// The object named "lazerdummy" whose uScript_Update events drive the whole chain. While this
    /// stays null, Update searches for the object again every frame.
    /// </summary>
    UnityEngine.GameObject event_UnityEngine_GameObject_Instance_13;
    UnityEngine.Transform method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_target_23 = default(UnityEngine.Transform);
    UnityEngine.Vector3 method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_worldUp_23 = new UnityEngine.Vector3( (float) 0, (float) 0, (float) 0);
    UnityEngine.Vector3 method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_eulerAngles_37 = new UnityEngine.Vector3( );
    /// <summary>
    /// Both rotate steps use Space.Self, so offset is applied about rotarion_root's own axes after
    /// LookAt has set them.
    /// </summary>
    UnityEngine.Space method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_relativeTo_37 = UnityEngine.Space.Self;
    UnityEngine.Vector3 method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_eulerAngles_109 = new UnityEngine.Vector3( );
    UnityEngine.Space method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_relativeTo_109 = UnityEngine.Space.Self;
    private UnityEngine.GameObject parentGameObject;
    private uScript_GUI thisScriptsOnGuiListener;
    /// <summary>
    /// This flag is false until OnEnable or Start finishes, and false again after OnDisable. While
    /// it is false, every lookup and subscription repeats even for fields that are already set, so
    /// objects found by name replace any assigned values. While it is true, only null fields are
    /// looked up.
    /// </summary>
    private bool m_RegisteredForEvents = false;
    //Event Listeners, may exist on any of these variables
    void SyncUnityHooks() {
          SyncEventListeners
      (
      );
            // The flag test forces a fresh name lookup before registration. If no object has that
            // name, the existing reference is kept.
            if (null == effect_Body || m_RegisteredForEvents == false)     {
               UnityEngine.GameObject bodyObject = UnityEngine.GameObject.Find("effect_Body");
               if (null != bodyObject) {
                  effect_Body = bodyObject.GetComponent<UnityEngine.Transform>();
               }
            }
            if (null == BoddyEnd || m_RegisteredForEvents == false)     {
               UnityEngine.GameObject bodyEndObject = UnityEngine.GameObject.Find("BoddyEnd");
               if (null != bodyEndObject) {
                  BoddyEnd = bodyEndObject.GetComponent<UnityEngine.Transform>();
               }
            }
            // This fills Target from the object named "effect_End", not from an object named after
            // the field.
            if (null == Target || m_RegisteredForEvents == false)     {
               UnityEngine.GameObject targetObject = UnityEngine.GameObject.Find("effect_End");
               if (null != targetObject) {
                  Target = targetObject.GetComponent<UnityEngine.Transform>();
               }
            }
            if (null == scaleBody || m_RegisteredForEvents == false)     {
               // Unlike the Transform lookups above, this assigns the result of Find directly. A
               // failed lookup therefore sets scaleBody to null even if it was assigned before.
               scaleBody = UnityEngine.GameObject.Find("effect_Body");    }
         if (scaleBody_previous != scaleBody || m_RegisteredForEvents == false)    {
            scaleBody_previous = scaleBody;   }
            if (null == rotarion_root || m_RegisteredForEvents == false)     {
               // Like scaleBody, this is assigned straight from Find, so a missing "effect_Body"
               // object leaves rotarion_root null.
               rotarion_root = UnityEngine.GameObject.Find("effect_Body");    }
         if (rotarion_root_previous != rotarion_root || m_RegisteredForEvents == false)    {
            rotarion_root_previous = rotarion_root;   }
    }
    /// <summary>
    /// OnEnable calls this. It only sets up the event subscription and the _previous mirrors and
    /// does no name lookups for the body references, which happen in Start.
    /// </summary>
    void RegisterForUnityHooks() {
          SyncEventListeners
      (
      );
         if (scaleBody_previous != scaleBody || m_RegisteredForEvents == false)    {
            scaleBody_previous = scaleBody;   }
         if (rotarion_root_previous != rotarion_root || m_RegisteredForEvents == false)    {
            rotarion_root_previous = rotarion_root;   }
    }
    /// <summary>
    /// This finds "lazerdummy", reuses or adds its uScript_Update component, and subscribes the
    /// three handlers. OnEnable, Start and every Update call it, but the guard only lets it
    /// subscribe when the reference is null or registration has not happened. Once the object is
    /// found, repeated Update calls therefore do not stack extra handlers.
    /// </summary>
    private void SyncEventListeners() {
            if (null == event_UnityEngine_GameObject_Instance_13 || m_RegisteredForEvents == false) {
                  event_UnityEngine_GameObject_Instance_13 = UnityEngine.GameObject.Find("lazerdummy");
                 if (null != event_UnityEngine_GameObject_Instance_13 ) 
                 {
                     uScript_Update temp_Component_13 = event_UnityEngine_GameObject_Instance_13.GetComponent<uScript_Update>();
                     if (null == temp_Component_13)
                     {
                         // Adding the component when it is missing makes sure the update events
                         // exist, so the chain can run on an object that had none.
                         temp_Component_13 = event_UnityEngine_GameObject_Instance_13.AddComponent<uScript_Update>();
                     }
                     if (null != temp_Component_13)
                     {
                         // OnUpdate alone feeds the measuring chain. The late and fixed handlers
                         // relay to methods with empty bodies.
                         temp_Component_13.OnUpdate += new uScript_Update.uScriptEventHandler(Instance_OnUpdate_13);
                         temp_Component_13.OnLateUpdate += new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_13);
                         temp_Component_13.OnFixedUpdate += new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_13);
                     }
                 }
             }
    }

    /// <summary>
    /// This removes the same three handlers that were added. A delegate built from the same method
    /// on the same instance matches the one subscribed. If the "lazerdummy" reference is null,
    /// nothing is removed.
    /// </summary>
    private void UnregisterEventListeners() {
            if (null != event_UnityEngine_GameObject_Instance_13)
            {
               uScript_Update component_13 = event_UnityEngine_GameObject_Instance_13.GetComponent<uScript_Update>();
                if ( null != component_13 ) 
                {
                    component_13.OnUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnUpdate_13);
                    component_13.OnLateUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_13);
                    component_13.OnFixedUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_13);
                }
              }
    }
    /// <summary>
    /// This stores g and passes it on to every node instance, so the nodes share this script's
    /// parent object.
    /// </summary>
    public override void SetParent(UnityEngine.GameObject g) {
      parentGameObject = g;
      logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_0.SetParent(g);
      logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_2.SetParent(g);
      logic_uScriptAct_InvertFloat_uScriptAct_InvertFloat_8.SetParent(g);
      logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_12.SetParent(g);
      logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_16.SetParent(g);
      logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_17.SetParent(g);
      logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_18.SetParent(g);
      logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_21.SetParent(g);
      logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_22.SetParent(g);
      logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_26.SetParent(g);
      logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_31.SetParent(g);
      logic_uScriptAct_SetGameObjectScale_uScriptAct_SetGameObjectScale_36.SetParent(g);
      logic_uScriptAct_GetPositionAndRotation_uScriptAct_GetPositionAndRotation_39.SetParent(g);
      logic_uScriptAct_GetComponentsVector3_uScriptAct_GetComponentsVector3_42.SetParent(g);
      logic_uScriptAct_GetComponentsVector3_uScriptAct_GetComponentsVector3_43.SetParent(g);
      logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_46.SetParent(g);
      logic_uScriptAct_InvertVector3_uScriptAct_InvertVector3_103.SetParent(g);}
   
    public void Awake() {
    }
    /// <summary>
    /// SyncUnityHooks reads the flag before this line sets it. If OnEnable already ran, the flag is
    /// true by then, so only null references are looked up.
    /// </summary>
    public void Start() {
       SyncUnityHooks();
        m_RegisteredForEvents = true;   
    }
    
    public void OnEnable() {
    // Only the event subscription is set up here. The body references are filled by name in Start.
    RegisterForUnityHooks();
        m_RegisteredForEvents = true;    
    }
    
    public void OnDisable() {
        // This unsubscribes first and then clears the flag, so the next OnEnable finds
        // "lazerdummy" again and subscribes anew rather than relying on the old reference.
        UnregisterEventListeners();
        m_RegisteredForEvents = false;    
    }
    
    public void Update() {
        // This keeps retrying the subscription each frame until "lazerdummy" is found. After that
        // the guard makes it do nothing.
        SyncEventListeners();
    }
    
    public void OnDestroy() {
    }
    //Event handler function wire-ups
    void Instance_OnUpdate_13(System.Object o, System.EventArgs e)
    {
        // Both the sender and the event arguments are ignored. Each OnUpdate event runs one full
        // measure, scale and aim pass.
        Relay_OnUpdate_13( ); 
    }
    void Instance_OnLateUpdate_13(System.Object o, System.EventArgs e)
    {
        Relay_OnLateUpdate_13( ); 
    }
    void Instance_OnFixedUpdate_13(System.Object o, System.EventArgs e)
    {
        Relay_OnFixedUpdate_13( ); 
    }
    //Relay links from Logic to Property, or from Node to the relavent Relay function
    void Relay_In_0()
    {
        // The ratio is the Target distance divided by the body length. For example, with BoddyEnd
        // 2 units from the root and Target 5 units away, the ratio is 5 / 2 = 2.5.
        logic_uScriptAct_DivideFloat_A_0 = (System.Single)local_Distance_System_Single;
        //Pass Literal Value
        logic_uScriptAct_DivideFloat_B_0 = (System.Single)local_body_size_X_System_Single;
        //Pass Literal Value
        logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_0.In(logic_uScriptAct_DivideFloat_A_0, logic_uScriptAct_DivideFloat_B_0, out logic_uScriptAct_DivideFloat_FloatResult_0, out logic_uScriptAct_DivideFloat_IntResult_0);
            local_scalebodysize_System_Single = (System.Single) logic_uScriptAct_DivideFloat_FloatResult_0;
        //Pass Property Through
        bool test_0 = logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_0.Out;
        //Pass Property Through
        if (test_0 == true)
        {
            // The threshold check against 1 runs only when the divide node reports Out.
            Relay_In_12();
        }
    }
    
    void Relay_In_2()
    {
        // This step is reached only when the ratio is at most 1, and here the ratio is compared
        // with -1.
        logic_uScriptCon_CompareFloat_A_2 = (System.Single)local_scalebodysize_System_Single;
        //Pass Literal Value
        //logic_uScriptCon_CompareFloat_B_2 passed through as Literal
        logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_2.In(logic_uScriptCon_CompareFloat_A_2, logic_uScriptCon_CompareFloat_B_2);
        //Pass Property Through
        bool test_3 = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_2.GreaterThanOrEqualTo;
        //Pass Property Through
        bool test_6 = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_2.LessThan;
        //Pass Property Through
        if (test_3 == true)
        {
            // For a ratio from -1 up to 1, for example 0.5 with Target 1 unit away and BoddyEnd 2
            // units away, the scale is reset to (1, 1, 1) and no aiming happens.
            Relay_In_22();
        }
        if (test_6 == true)
        {
            // A ratio below -1 is first passed through the invert node and then used as the Z
            // scale via Relay_In_8.
            Relay_In_8();
        }
    }
    
    void Relay_In_8()
    {
        logic_uScriptAct_InvertFloat_Target_8 = (System.Single)local_scalebodysize_System_Single;
        //Pass Literal Value
        logic_uScriptAct_InvertFloat_uScriptAct_InvertFloat_8.In(logic_uScriptAct_InvertFloat_Target_8, out logic_uScriptAct_InvertFloat_Value_8);
            // The inverted value overwrites the stored ratio, so Relay_In_16 uses it as Z.
            local_scalebodysize_System_Single = (System.Single) logic_uScriptAct_InvertFloat_Value_8;
        //Pass Property Through
        bool test_10 = logic_uScriptAct_InvertFloat_uScriptAct_InvertFloat_8.Out;
        //Pass Property Through
        if (test_10 == true)
        {
            Relay_In_16();
        }
    }
    
    void Relay_In_12()
    {
        // This compares the ratio with 1 to choose between stretching and resetting.
        logic_uScriptCon_CompareFloat_A_12 = (System.Single)local_scalebodysize_System_Single;
        //Pass Literal Value
        //logic_uScriptCon_CompareFloat_B_12 passed through as Literal
        logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_12.In(logic_uScriptCon_CompareFloat_A_12, logic_uScriptCon_CompareFloat_B_12);
        //Pass Property Through
        bool test_13 = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_12.GreaterThanOrEqualTo;
        //Pass Property Through
        bool test_14 = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_12.LessThanOrEqualTo;
        //Pass Property Through
        if (test_13 == true)
        {
            // For a ratio of 1 or more, the body is stretched and aimed.
            Relay_In_16();
        }
        if (test_14 == true)
        {
            // This branch also runs at exactly 1, after Relay_In_16, and it ends with a scale of
            // (1, 1, 1). Since a ratio of 1 also gives (1, 1, 1) in Relay_In_16, the scale is
            // unchanged either way, and LookAt and the offset rotation have still run.
            Relay_In_2();
        }
    }
    
    void Relay_OnUpdate_13()
    {
        // The three position reads must come before Relay_In_18, because the distance steps read
        // the fields these calls fill. In any other order, the distances would use the previous
        // update's positions.
        Relay_In_26();
        Relay_In_21();
        Relay_In_31();
        // This starts the Relay_In_18, Relay_In_17, Relay_In_0, Relay_In_12 chain, in which each
        // step runs only when the previous node reports Out.
        Relay_In_18();
    }
    
    /// <summary>
    /// The late and fixed update handlers are subscribed but relay here to empty bodies, so those
    /// events have no effect.
    /// </summary>
    void Relay_OnLateUpdate_13()
    {
    }
    
    void Relay_OnFixedUpdate_13()
    {
    }
    
    void Relay_In_16()
    {
        // Z takes the ratio while X and Y stay 1. A ratio of 2.5 gives a body scale of (1, 1,
        // 2.5).
        logic_uScriptAct_SetComponentsVector3_Z_16 = (System.Single)local_scalebodysize_System_Single;
        //Pass Literal Value
        //logic_uScriptAct_SetComponentsVector3_X_16 passed through as Literal
        //logic_uScriptAct_SetComponentsVector3_Y_16 passed through as Literal
        logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_16.In(logic_uScriptAct_SetComponentsVector3_X_16, logic_uScriptAct_SetComponentsVector3_Y_16, logic_uScriptAct_SetComponentsVector3_Z_16, out logic_uScriptAct_SetComponentsVector3_OutputVector3_16);
            local_bodyscale_UnityEngine_Vector3 = (UnityEngine.Vector3) logic_uScriptAct_SetComponentsVector3_OutputVector3_16;
        //Pass Property Through
        if ( logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_16.Out == true )
        {
            // The scale is applied before the aim, and both happen in the same pass.
            Relay_In_36();
            // This turns rotarion_root toward Target, and then Relay_In_39 goes on to the offset
            // rotation.
            Relay_LookAt_23();
        }
    }
    
    void Relay_In_17()
    {
        // This measures from the body root to Target, using the positions read earlier in this
        // pass.
        logic_uScriptAct_GetVector3Distance_A_17 = (UnityEngine.Vector3)local_boddy_Root_UnityEngine_Vector3;
        //Pass Literal Value
        logic_uScriptAct_GetVector3Distance_B_17 = (UnityEngine.Vector3)local_Effect_End_UnityEngine_Vector3;
        //Pass Literal Value
        logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_17.In(logic_uScriptAct_GetVector3Distance_A_17, logic_uScriptAct_GetVector3Distance_B_17, out logic_uScriptAct_GetVector3Distance_Distance_17);
            local_Distance_System_Single = (System.Single) logic_uScriptAct_GetVector3Distance_Distance_17;
        //Pass Property Through
        bool test_20 = logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_17.Out;
        //Pass Property Through
        if (test_20 == true)
        {
            Relay_In_0();
        }
    }
    
    void Relay_In_18()
    {
        // This measures from the body root to BoddyEnd, giving the divisor of the ratio.
        logic_uScriptAct_GetVector3Distance_A_18 = (UnityEngine.Vector3)local_boddy_Root_UnityEngine_Vector3;
        //Pass Literal Value
        logic_uScriptAct_GetVector3Distance_B_18 = (UnityEngine.Vector3)local_boddy_End_UnityEngine_Vector3;
        //Pass Literal Value
        logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_18.In(logic_uScriptAct_GetVector3Distance_A_18, logic_uScriptAct_GetVector3Distance_B_18, out logic_uScriptAct_GetVector3Distance_Distance_18);
            local_body_size_X_System_Single = (System.Single) logic_uScriptAct_GetVector3Distance_Distance_18;
        //Pass Property Through
        bool test_23 = logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_18.Out;
        //Pass Property Through
        if (test_23 == true)
        {
            // The Target distance is measured only after the body length is known, so Relay_In_0
            // has both operands.
            Relay_In_17();
        }
    }
    
    void Relay_In_21()
    {
        // This reads BoddyEnd's position, and Relay_In_18 uses it later in the same update. Out is
        // not checked and nothing chains from here.
        logic_uScriptAct_GetPositionFromTransform_target_21 = (UnityEngine.Transform)BoddyEnd;
        //Pass Literal Value
        //logic_uScriptAct_GetPositionFromTransform_getLocal_21 passed through as Literal
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_21.In(logic_uScriptAct_GetPositionFromTransform_target_21, logic_uScriptAct_GetPositionFromTransform_getLocal_21, out logic_uScriptAct_GetPositionFromTransform_position_21, out logic_uScriptAct_GetPositionFromTransform_forward_21, out logic_uScriptAct_GetPositionFromTransform_right_21, out logic_uScriptAct_GetPositionFromTransform_up_21, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_21);
            local_boddy_End_UnityEngine_Vector3 = (UnityEngine.Vector3) logic_uScriptAct_GetPositionFromTransform_position_21;
    }
    
    void Relay_In_22()
    {
        //logic_uScriptAct_SetComponentsVector3_X_22 passed through as Literal
        //logic_uScriptAct_SetComponentsVector3_Y_22 passed through as Literal
        //logic_uScriptAct_SetComponentsVector3_Z_22 passed through as Literal
        logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_22.In(logic_uScriptAct_SetComponentsVector3_X_22, logic_uScriptAct_SetComponentsVector3_Y_22, logic_uScriptAct_SetComponentsVector3_Z_22, out logic_uScriptAct_SetComponentsVector3_OutputVector3_22);
            // This resets the scale to (1, 1, 1). The reset path does no LookAt or rotate, so
            // rotarion_root keeps whatever rotation it had last.
            local_bodyscale_UnityEngine_Vector3 = (UnityEngine.Vector3) logic_uScriptAct_SetComponentsVector3_OutputVector3_22;
        //Pass Property Through
        if ( logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_22.Out == true )
        {
            Relay_In_36();
        }
    }
    
    void Relay_LookAt_23()
    {
        // The aim point is Target, the same object whose position served as the far end of the
        // distance.
        method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_target_23 = (UnityEngine.Transform)Target;
        //Pass Literal Value
        //method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_worldUp_23 passed through as Literal
        {
            UnityEngine.Transform rotarion_root_Transform = rotarion_root.GetComponent<UnityEngine.Transform>();
            if (null != rotarion_root_Transform) {
                // LookAt replaces the whole rotation, which is why the offset rotation that
                // follows does not build up from frame to frame.
                rotarion_root_Transform.LookAt(method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_target_23, method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_worldUp_23);
            }
        }
        // rotarion_root's position is read next, so that its X can decide which way the offset is
        // applied.
        Relay_In_39();
    }
    
    void Relay_In_26()
    {
        // This reads the root position that both distances start from.
        logic_uScriptAct_GetPositionFromTransform_target_26 = (UnityEngine.Transform)effect_Body;
        //Pass Literal Value
        //logic_uScriptAct_GetPositionFromTransform_getLocal_26 passed through as Literal
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_26.In(logic_uScriptAct_GetPositionFromTransform_target_26, logic_uScriptAct_GetPositionFromTransform_getLocal_26, out logic_uScriptAct_GetPositionFromTransform_position_26, out logic_uScriptAct_GetPositionFromTransform_forward_26, out logic_uScriptAct_GetPositionFromTransform_right_26, out logic_uScriptAct_GetPositionFromTransform_up_26, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_26);
            local_boddy_Root_UnityEngine_Vector3 = (UnityEngine.Vector3) logic_uScriptAct_GetPositionFromTransform_position_26;
    }
    
    void Relay_In_31()
    {
        // This reads Target's position, which both the distance step and, one update later, the X
        // comparison use.
        logic_uScriptAct_GetPositionFromTransform_target_31 = (UnityEngine.Transform)Target;
        //Pass Literal Value
        //logic_uScriptAct_GetPositionFromTransform_getLocal_31 passed through as Literal
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_31.In(logic_uScriptAct_GetPositionFromTransform_target_31, logic_uScriptAct_GetPositionFromTransform_getLocal_31, out logic_uScriptAct_GetPositionFromTransform_position_31, out logic_uScriptAct_GetPositionFromTransform_forward_31, out logic_uScriptAct_GetPositionFromTransform_right_31, out logic_uScriptAct_GetPositionFromTransform_up_31, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_31);
            local_Effect_End_UnityEngine_Vector3 = (UnityEngine.Vector3) logic_uScriptAct_GetPositionFromTransform_position_31;
    }
    
    void Relay_In_36()
    {
        // Only slot 0 is used. The array is resized to length 1 on the first call and reused
        // afterward, with its single slot overwritten by the current scaleBody each time.
        int index = 0;
         if (scaleBody_previous != scaleBody || m_RegisteredForEvents == false)    {
            scaleBody_previous = scaleBody;   }
        if ( logic_uScriptAct_SetGameObjectScale_Target_36.Length <= index )
        {
            System.Array.Resize<UnityEngine.GameObject>(ref logic_uScriptAct_SetGameObjectScale_Target_36, index + 1);
        }
        logic_uScriptAct_SetGameObjectScale_Target_36[index++] = (UnityEngine.GameObject)scaleBody;
        logic_uScriptAct_SetGameObjectScale_Scale_36 = (UnityEngine.Vector3)local_bodyscale_UnityEngine_Vector3;
        //Pass Literal Value
        logic_uScriptAct_SetGameObjectScale_uScriptAct_SetGameObjectScale_36.In(logic_uScriptAct_SetGameObjectScale_Target_36, logic_uScriptAct_SetGameObjectScale_Scale_36);
    }
    
    void Relay_Rotate_37()
    {
        // This applies offset unchanged, about rotarion_root's own axes, after LookAt has set
        // them.
        method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_eulerAngles_37 = (UnityEngine.Vector3)offset;
        //Pass Literal Value
        //method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_relativeTo_37 passed through as Literal
        {
            UnityEngine.Transform rotarion_root_Transform = rotarion_root.GetComponent<UnityEngine.Transform>();
            if (null != rotarion_root_Transform) {
                rotarion_root_Transform.Rotate(method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_eulerAngles_37, method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_relativeTo_37);
            }
        }
    }
    
    void Relay_In_39()
    {
         if (rotarion_root_previous != rotarion_root || m_RegisteredForEvents == false)    {
            rotarion_root_previous = rotarion_root;   }
        // The position read of rotarion_root supplies the X side of the comparison in Relay_In_46.
        logic_uScriptAct_GetPositionAndRotation_Target_39 = (UnityEngine.GameObject)rotarion_root;
        //Pass Literal Value
        //logic_uScriptAct_GetPositionAndRotation_GetLocal_39 passed through as Literal
        logic_uScriptAct_GetPositionAndRotation_uScriptAct_GetPositionAndRotation_39.In(logic_uScriptAct_GetPositionAndRotation_Target_39, logic_uScriptAct_GetPositionAndRotation_GetLocal_39, out logic_uScriptAct_GetPositionAndRotation_Position_39, out logic_uScriptAct_GetPositionAndRotation_Rotation_39, out logic_uScriptAct_GetPositionAndRotation_EulerAngles_39, out logic_uScriptAct_GetPositionAndRotation_Forward_39, out logic_uScriptAct_GetPositionAndRotation_Up_39, out logic_uScriptAct_GetPositionAndRotation_Right_39);
            local__root_Pos_UnityEngine_Vector3 = (UnityEngine.Vector3) logic_uScriptAct_GetPositionAndRotation_Position_39;
        //Pass Property Through
        if ( logic_uScriptAct_GetPositionAndRotation_uScriptAct_GetPositionAndRotation_39.Out == true )
        {
            // Relay_In_42 runs first and, through it, Relay_In_46 and the rotation. Relay_In_43
            // refreshes the Target X only afterward, so the comparison uses the Target X from the
            // previous update.
            Relay_In_42();
            Relay_In_43();
        }
    }
    
    void Relay_In_42()
    {
        // Only X is kept from the root position; Y and Z are split out but not stored.
        logic_uScriptAct_GetComponentsVector3_InputVector3_42 = (UnityEngine.Vector3)local__root_Pos_UnityEngine_Vector3;
        logic_uScriptAct_GetComponentsVector3_uScriptAct_GetComponentsVector3_42.In(logic_uScriptAct_GetComponentsVector3_InputVector3_42, out logic_uScriptAct_GetComponentsVector3_X_42, out logic_uScriptAct_GetComponentsVector3_Y_42, out logic_uScriptAct_GetComponentsVector3_Z_42);
            local__rootpos_X_System_Single = (System.Single) logic_uScriptAct_GetComponentsVector3_X_42;
        //Pass Property Through
        if ( logic_uScriptAct_GetComponentsVector3_uScriptAct_GetComponentsVector3_42.Out == true )
        {
            Relay_In_46();
        }
    }
    
    void Relay_In_43()
    {
        // This takes Target's X from the position read at the start of this update and stores it
        // for the next comparison.
        logic_uScriptAct_GetComponentsVector3_InputVector3_43 = (UnityEngine.Vector3)local_Effect_End_UnityEngine_Vector3;
        logic_uScriptAct_GetComponentsVector3_uScriptAct_GetComponentsVector3_43.In(logic_uScriptAct_GetComponentsVector3_InputVector3_43, out logic_uScriptAct_GetComponentsVector3_X_43, out logic_uScriptAct_GetComponentsVector3_Y_43, out logic_uScriptAct_GetComponentsVector3_Z_43);
            local__targetpos_X_System_Single = (System.Single) logic_uScriptAct_GetComponentsVector3_X_43;
    }
    
    /// <summary>
    /// The four comparison outputs are checked in order and only the first that holds runs, so
    /// exactly one rotation is applied. With root X 5 and stored target X 2, the inverted offset is
    /// applied once. With X 2 against 5, the offset is applied once. With equal X values, the
    /// inverted offset runs once.
    /// </summary>
    void Relay_In_46()
    {
        logic_uScriptCon_CompareFloat_A_46 = (System.Single)local__rootpos_X_System_Single;
        //Pass Literal Value
        logic_uScriptCon_CompareFloat_B_46 = (System.Single)local__targetpos_X_System_Single;
        //Pass Literal Value
        logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_46.In(logic_uScriptCon_CompareFloat_A_46, logic_uScriptCon_CompareFloat_B_46);
        //Pass Property Through
        bool test_52 = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_46.GreaterThan;
        //Pass Property Through
        bool test_55 = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_46.GreaterThanOrEqualTo;
        //Pass Property Through
        bool test_58 = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_46.LessThanOrEqualTo;
        //Pass Property Through
        bool test_61 = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_46.LessThan;
        //Pass Property Through
        
        if (test_52 == true)
        {
            Relay_In_103();
        }
        else if (test_55 == true)
        {
            Relay_In_103();
        }
        else if (test_58 == true)
        {
            Relay_Rotate_37();
        }
        else if (test_61 == true)
        {
            Relay_Rotate_37();
        }
    }
    
    void Relay_In_103()
    {
        {
            // Relay_In_103 is reached when the root X is at or above the stored Target X, and
            // offset is inverted on every axis.
            logic_uScriptAct_InvertVector3_Target_103 = (UnityEngine.Vector3)offset;
        //Pass Literal Value
        logic_uScriptAct_InvertVector3_uScriptAct_InvertVector3_103.In(logic_uScriptAct_InvertVector3_Target_103, logic_uScriptAct_InvertVector3_IgnoreX_103, logic_uScriptAct_InvertVector3_IgnoreY_103, logic_uScriptAct_InvertVector3_IgnoreZ_103, out logic_uScriptAct_InvertVector3_Value_103);
            local_106_UnityEngine_Vector3 = (UnityEngine.Vector3) logic_uScriptAct_InvertVector3_Value_103;
        }
        //Pass Property Through
        if ( logic_uScriptAct_InvertVector3_uScriptAct_InvertVector3_103.Out == true )
        {
            // The rotation runs only when the invert node reports Out.
            Relay_Rotate_109();
        }
    }
    
    void Relay_Rotate_109()
    {
        // This rotates by the inverted offset about rotarion_root's own axes, mirroring
        // Relay_Rotate_37 for the opposite X ordering.
        method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_eulerAngles_109 = (UnityEngine.Vector3)local_106_UnityEngine_Vector3;
        //Pass Literal Value
        //method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_relativeTo_109 passed through as Literal
        {
            UnityEngine.Transform rotarion_root_Transform = rotarion_root.GetComponent<UnityEngine.Transform>();
            if (null != rotarion_root_Transform) {
                rotarion_root_Transform.Rotate(method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_eulerAngles_109, method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_relativeTo_109);
            }
        }
    }
}
