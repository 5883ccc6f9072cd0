/*
 * Stretches and aims an effect body every frame so that it spans from its start point to a target.
 * A uScript_Update component on the scene object named lazerdummy drives the work. Its OnUpdate
 * event starts a chain that reads the world positions of Start_Pos, BoddyEnd and Target, measures
 * the current body length and the distance to the target, and divides them into a Z scale ratio.
 * Two comparisons then choose the ratio, a fixed unit scale or an inverted ratio; that scale is
 * applied to scaleBody before rotarion_root is turned to look at Target. Scene references are
 * found by object name whenever they are null or m_RegisteredForEvents is false; OnDisable clears
 * that flag, and Start and OnEnable set it.
 */
using System;
using UnityEngine;

[NodePath("Graphs")]
[FriendlyNameAttribute("particletarget_v3","particletarget_vertex3\n")]
[System.Serializable]
public class particletargetpos_V3 : uScriptLogic
{
    private UnityEngine.GameObject parentGameObject;
    private uScript_GUI thisScriptsOnGuiListener;
    /// <summary>
    /// Set by Start and OnEnable, cleared by OnDisable. While it is false, every sync step redoes
    /// its name lookups and event subscription even if the fields are already filled, so a
    /// re-enabled instance picks up scene objects that were replaced in the meantime.
    /// </summary>
    private bool m_RegisteredForEvents = false;
   /// <summary>
   /// Far end of the body; its distance from Start_Pos counts as the body's current length.
   /// SyncUnityHooks replaces it with the Transform of the object named BoddyEnd when that object
   /// is found.
   /// </summary>
   public UnityEngine.Transform BoddyEnd;
   /// <summary>
   /// Body root from which both distances are measured. SyncUnityHooks fills it from the object
   /// named effect_Body, the same object it uses for scaleBody and rotarion_root.
   /// </summary>
   public UnityEngine.Transform Start_Pos;
   /// <summary>
   /// Angle inputs for Relay_In_38 only; see there for which rotation axis each one drives.
   /// </summary>
   public float w; /*uScriptAct_SetGameObjectRotation*/
   public float y; /*uScriptAct_SetGameObjectRotation*/
   public float z; /*uScriptAct_SetGameObjectRotation*/
   /// <summary>
   /// Point the body should reach and face: its world position sets the wanted length, and it is
   /// the LookAt target. It is filled from the object named effect_End.
   /// </summary>
   public UnityEngine.Transform Target;
   /// <summary>
   /// Turned by LookAt each frame. Unlike the Transform fields, SyncUnityHooks assigns the Find
   /// result directly, so a missing effect_Body leaves this null instead of keeping an earlier
   /// value.
   /// </summary>
   public UnityEngine.GameObject rotarion_root;
   private UnityEngine.GameObject rotarion_root_previous = null;
   /// <summary>
   /// Receives the computed local scale. Its current localScale.z is also read in Relay_In_9 to
   /// turn the measured length back into the unscaled length.
   /// </summary>
   public UnityEngine.GameObject scaleBody;
   private UnityEngine.GameObject scaleBody_previous = null;
   private UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_3 = default(UnityEngine.Transform);
   private bool logic_uScriptAct_GetPositionFromTransform_getLocal_3 = (bool) false;
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_3 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_3 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_3 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_3 = default(UnityEngine.Vector3);
   private UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_3 = default(UnityEngine.Matrix4x4);
   private UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_5 = default(UnityEngine.Transform);
   private bool logic_uScriptAct_GetPositionFromTransform_getLocal_5 = (bool) false;
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_5 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_5 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_5 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_5 = default(UnityEngine.Vector3);
   private UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_5 = default(UnityEngine.Matrix4x4);
   private UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_7 = default(UnityEngine.Transform);
   private bool logic_uScriptAct_GetPositionFromTransform_getLocal_7 = (bool) false;
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_7 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_7 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_7 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_7 = default(UnityEngine.Vector3);
   private UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_7 = default(UnityEngine.Matrix4x4);
   private float logic_uScriptAct_DivideFloat_A_9 = (float) 0;
   private float logic_uScriptAct_DivideFloat_B_9 = (float) 0;
   private float logic_uScriptAct_DivideFloat_FloatResult_9 = (float) 0;
   private int logic_uScriptAct_DivideFloat_IntResult_9 = (int) 0;
   private UnityEngine.GameObject[] logic_uScriptAct_SetGameObjectScale_Target_11 = new UnityEngine.GameObject[]{};
   private UnityEngine.Vector3 logic_uScriptAct_SetGameObjectScale_Scale_11 = new Vector3( (float)0, (float)0, (float)0 );
   /// <summary>
   /// X and Y of the vector built in Relay_In_17 keep their initial value of 1, and only Z is
   /// overwritten with the ratio, so the body stretches along its local Z alone.
   /// </summary>
   private float logic_uScriptAct_SetComponentsVector3_X_17 = (float) 1;
   private float logic_uScriptAct_SetComponentsVector3_Y_17 = (float) 1;
   private float logic_uScriptAct_SetComponentsVector3_Z_17 = (float) 0;
   private UnityEngine.Vector3 logic_uScriptAct_SetComponentsVector3_OutputVector3_17 = default(UnityEngine.Vector3);
   private float logic_uScriptCon_CompareFloat_A_22 = (float) 0;
   /// <summary>
   /// Upper threshold: ratios of at least 1 stretch the body, and ratios of at most 1 go on to the
   /// second comparison. A ratio of exactly 1 takes both paths, and both give scale (1,1,1).
   /// </summary>
   private float logic_uScriptCon_CompareFloat_B_22 = (float) 1;
   /// <summary>
   /// Fixed (1,1,1) scale used for ratios from -1 to 1, so a target nearer than the body's unscaled
   /// length leaves the body at its natural size instead of shrinking it.
   /// </summary>
   private float logic_uScriptAct_SetComponentsVector3_X_25 = (float) 1;
   private float logic_uScriptAct_SetComponentsVector3_Y_25 = (float) 1;
   private float logic_uScriptAct_SetComponentsVector3_Z_25 = (float) 1;
   private UnityEngine.Vector3 logic_uScriptAct_SetComponentsVector3_OutputVector3_25 = default(UnityEngine.Vector3);
   private float logic_uScriptCon_CompareFloat_A_27 = (float) 0;
   /// <summary>
   /// Lower threshold: ratios below -1 are inverted before they are used as the Z scale, while
   /// ratios from -1 upward get the unit scale.
   /// </summary>
   private float logic_uScriptCon_CompareFloat_B_27 = (float) -1;
   private float logic_uScriptAct_InvertFloat_Target_29 = (float) 0;
   private float logic_uScriptAct_InvertFloat_Value_29 = (float) 0;
   private UnityEngine.Vector3 logic_uScriptAct_GetVector3Distance_A_32 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetVector3Distance_B_32 = default(UnityEngine.Vector3);
   private float logic_uScriptAct_GetVector3Distance_Distance_32 = (float) 0;
   private UnityEngine.Vector3 logic_uScriptAct_GetVector3Distance_A_34 = default(UnityEngine.Vector3);
   private UnityEngine.Vector3 logic_uScriptAct_GetVector3Distance_B_34 = default(UnityEngine.Vector3);
   private float logic_uScriptAct_GetVector3Distance_Distance_34 = (float) 0;
   private UnityEngine.GameObject[] logic_uScriptAct_SetGameObjectRotation_Target_38 = new UnityEngine.GameObject[]{};
   private float logic_uScriptAct_SetGameObjectRotation_XDegrees_38 = (float) 0;
   private float logic_uScriptAct_SetGameObjectRotation_YDegrees_38 = (float) 0;
   private float logic_uScriptAct_SetGameObjectRotation_ZDegrees_38 = (float) 0;
   private UnityEngine.Space logic_uScriptAct_SetGameObjectRotation_CoordinateSystem_38 = UnityEngine.Space.Self;
   private bool logic_uScriptAct_SetGameObjectRotation_IgnoreX_38 = (bool)false;
   private bool logic_uScriptAct_SetGameObjectRotation_IgnoreY_38 = (bool)false;
   private bool logic_uScriptAct_SetGameObjectRotation_IgnoreZ_38 = (bool)false;
   private bool logic_uScriptAct_SetGameObjectRotation_AsOffset_38 = (bool)true;
   private UnityEngine.Vector3 logic_uScriptAct_AddVector3_v2_A_86 = new Vector3( (float)0, (float)0, (float)0 );
   /// <summary>
   /// Fixed offset added to the target position. Relay_LookAt_26 subtracts the target position
   /// again, so the LookAt up hint always comes out as this (0,5,0), pointing along world up.
   /// </summary>
   private UnityEngine.Vector3 logic_uScriptAct_AddVector3_v2_B_86 = new Vector3( (float)0, (float)5, (float)0 );
   private UnityEngine.Vector3 logic_uScriptAct_AddVector3_v2_Result_86 = default(UnityEngine.Vector3);
   //events
   private UnityEngine.GameObject event_UnityEngine_GameObject_Instance_0 = null;
   /// <summary>
   /// Target position plus the (0,5,0) offset; Relay_In_86 rewrites it just before each LookAt.
   /// </summary>
   Vector3 local_87_UnityEngine_Vector3 = new Vector3( (float)0, (float)0, (float)0 );
   uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_3 = new uScriptAct_GetPositionFromTransform( );
   bool logic_uScriptAct_GetPositionFromTransform_Out_3 = true;
   Vector3 local_boddy_Root_UnityEngine_Vector3 = new Vector3( (float)0, (float)0, (float)0 );
   uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_5 = new uScriptAct_GetPositionFromTransform( );
   bool logic_uScriptAct_GetPositionFromTransform_Out_5 = true;
   Vector3 local_boddy_End_UnityEngine_Vector3 = new Vector3( (float)0, (float)0, (float)0 );
   uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_7 = new uScriptAct_GetPositionFromTransform( );
   bool logic_uScriptAct_GetPositionFromTransform_Out_7 = true;
   /// <summary>
   /// Target's world position. Relay_In_7 overwrites the (0,5,0) start value at the head of every
   /// update chain, before anything reads it.
   /// </summary>
   Vector3 local_Effect_End_UnityEngine_Vector3 = new Vector3( (float)0, (float)5, (float)0 );
   uScriptAct_DivideFloat logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_9 = new uScriptAct_DivideFloat( );
   bool logic_uScriptAct_DivideFloat_Out_9 = true;
   /// <summary>
   /// Distance from the body root to Target, used as the numerator of the ratio in Relay_In_9.
   /// </summary>
   float local_Distance_System_Single = (float) 0;
   /// <summary>
   /// Distance from the body root to BoddyEnd, which is the measured body length before it is
   /// divided by scale.z.
   /// </summary>
   float local_body_size_X_System_Single = (float) 0;
   /// <summary>
   /// Ratio of the target distance to the unscaled body length. Relay_In_29 may replace it with its
   /// inverted value before it becomes the Z scale.
   /// </summary>
   float local_scalebodysize_System_Single = (float) 1;
   uScriptAct_SetGameObjectScale logic_uScriptAct_SetGameObjectScale_uScriptAct_SetGameObjectScale_11 = new uScriptAct_SetGameObjectScale( );
   bool logic_uScriptAct_SetGameObjectScale_Out_11 = true;
   /// <summary>
   /// Scale handed to scaleBody; it is built by Relay_In_17 or by Relay_In_25, whichever branch the
   /// comparisons pick.
   /// </summary>
   Vector3 local_bodyscale_UnityEngine_Vector3 = new Vector3( (float)0, (float)0, (float)0 );
   uScriptAct_SetComponentsVector3 logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_17 = new uScriptAct_SetComponentsVector3( );
   bool logic_uScriptAct_SetComponentsVector3_Out_17 = true;
   uScriptCon_CompareFloat logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_22 = new uScriptCon_CompareFloat( );
   bool logic_uScriptCon_CompareFloat_GreaterThan_22 = true;
   bool logic_uScriptCon_CompareFloat_GreaterThanOrEqualTo_22 = true;
   bool logic_uScriptCon_CompareFloat_EqualTo_22 = true;
   bool logic_uScriptCon_CompareFloat_NotEqualTo_22 = true;
   bool logic_uScriptCon_CompareFloat_LessThanOrEqualTo_22 = true;
   bool logic_uScriptCon_CompareFloat_LessThan_22 = true;
   uScriptAct_SetComponentsVector3 logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_25 = new uScriptAct_SetComponentsVector3( );
   bool logic_uScriptAct_SetComponentsVector3_Out_25 = true;
   uScriptCon_CompareFloat logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_27 = new uScriptCon_CompareFloat( );
   bool logic_uScriptCon_CompareFloat_GreaterThan_27 = true;
   bool logic_uScriptCon_CompareFloat_GreaterThanOrEqualTo_27 = true;
   bool logic_uScriptCon_CompareFloat_EqualTo_27 = true;
   bool logic_uScriptCon_CompareFloat_NotEqualTo_27 = true;
   bool logic_uScriptCon_CompareFloat_LessThanOrEqualTo_27 = true;
   bool logic_uScriptCon_CompareFloat_LessThan_27 = true;
   uScriptAct_InvertFloat logic_uScriptAct_InvertFloat_uScriptAct_InvertFloat_29 = new uScriptAct_InvertFloat( );
   bool logic_uScriptAct_InvertFloat_Out_29 = true;
   uScriptAct_GetVector3Distance logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_32 = new uScriptAct_GetVector3Distance( );
   bool logic_uScriptAct_GetVector3Distance_Out_32 = true;
   uScriptAct_GetVector3Distance logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_34 = new uScriptAct_GetVector3Distance( );
   bool logic_uScriptAct_GetVector3Distance_Out_34 = true;
   UnityEngine.Transform method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_target_26;
   Vector3 method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_worldUp_26 = default(UnityEngine.Vector3);
   uScriptAct_SetGameObjectRotation logic_uScriptAct_SetGameObjectRotation_uScriptAct_SetGameObjectRotation_38 = new uScriptAct_SetGameObjectRotation( );
   bool logic_uScriptAct_SetGameObjectRotation_Out_38 = true;
   uScriptAct_AddVector3_v2 logic_uScriptAct_AddVector3_v2_uScriptAct_AddVector3_v2_86 = new uScriptAct_AddVector3_v2( );
   bool logic_uScriptAct_AddVector3_v2_Out_86 = true;

    /// <summary>
    /// Resolves each scene reference by object name when the field is null or the flag is clear, so
    /// on a fresh registration it overrides values set in the inspector. For Start_Pos, BoddyEnd
    /// and Target, a failed Find keeps the existing value. The listener sync runs first so the
    /// update event is wired even if the lookups fail.
    /// </summary>
    private void SyncUnityHooks()
    {
        SyncEventListeners();
        if (null == BoddyEnd || !m_RegisteredForEvents){
        GameObject b = GameObject.Find("BoddyEnd");
        if (null != b){
        BoddyEnd = b.GetComponent<UnityEngine.Transform>();
        }
      }
        if (null == Start_Pos || !m_RegisteredForEvents){
        GameObject b = GameObject.Find("effect_Body");
        if (null != b){
        Start_Pos = b.GetComponent<UnityEngine.Transform>();
        }
      }
        if (null == scaleBody || !m_RegisteredForEvents){
        scaleBody = GameObject.Find("effect_Body");
      }
        if (scaleBody_previous != scaleBody || !m_RegisteredForEvents){
        scaleBody_previous = scaleBody;
      }
        if (null == Target || !m_RegisteredForEvents){
        GameObject b = GameObject.Find("effect_End");
        if (null != b){
        Target = b.GetComponent<UnityEngine.Transform>();
        }
      }
        if (null == rotarion_root || !m_RegisteredForEvents){
        rotarion_root = GameObject.Find("effect_Body");
      }
        if (rotarion_root_previous != rotarion_root || !m_RegisteredForEvents){
        rotarion_root_previous = rotarion_root;
      }
    }

    /// <summary>
    /// Runs on enable: it re-subscribes to the update events and syncs the _previous fields. Unlike
    /// SyncUnityHooks, it does no name lookups for the body references.
    /// </summary>
    private void RegisterForUnityHooks()
    {
        SyncEventListeners();
        if (scaleBody_previous != scaleBody || !m_RegisteredForEvents)
        {
            scaleBody_previous = scaleBody;
        }
        if (rotarion_root_previous != rotarion_root || !m_RegisteredForEvents)
        {
            rotarion_root_previous = rotarion_root;
        }
    }

    /// <summary>
    /// Finds lazerdummy, gets its uScript_Update component or adds one, and subscribes the three
    /// handlers. Update calls this every frame, but the work happens only when the cached object is
    /// null (a destroyed object also compares equal to null in Unity) or the flag is clear. If
    /// lazerdummy cannot be found, nothing is subscribed and the body chain does not run.
    /// </summary>
    private void SyncEventListeners()
    {
        if (null == event_UnityEngine_GameObject_Instance_0 || !m_RegisteredForEvents){
        event_UnityEngine_GameObject_Instance_0 = GameObject.Find("lazerdummy");
        if (null != event_UnityEngine_GameObject_Instance_0){
        uScript_Update component = (uScript_Update) event_UnityEngine_GameObject_Instance_0.GetComponent<uScript_Update>();
        if (null == component){
        component = (uScript_Update) event_UnityEngine_GameObject_Instance_0.AddComponent<uScript_Update>();
      }
        if (null != component){
        component.OnUpdate += Instance_OnUpdate_0;
        component.OnLateUpdate += Instance_OnLateUpdate_0;
        component.OnFixedUpdate += Instance_OnFixedUpdate_0;
      }
      }
    }
        }

        /// <summary>
        /// Removes the three handlers from the lazerdummy component when both still exist, so no
        /// chain runs while this script is disabled. The cached object stays, but the flag that
        /// OnDisable clears forces a fresh Find on the next sync.
        /// </summary>
        private void UnregisterEventListeners() {
          if (null != event_UnityEngine_GameObject_Instance_0)
          {
              uScript_Update component = (uScript_Update)event_UnityEngine_GameObject_Instance_0.GetComponent<uScript_Update>();
              if (null != component)
              {
                  component.OnUpdate -= Instance_OnUpdate_0;
                  component.OnLateUpdate -= Instance_OnLateUpdate_0;
                  component.OnFixedUpdate -= Instance_OnFixedUpdate_0;
              }
          }
        }
    
    /// <summary>
    /// Stores the owner and passes it to every logic node instance, so all nodes share the same
    /// parent GameObject.
    /// </summary>
    public override void SetParent(GameObject g) {
      parentGameObject = g;
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_3.SetParent(g);
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_5.SetParent(g);
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_7.SetParent(g);
        logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_9.SetParent(g);
        logic_uScriptAct_SetGameObjectScale_uScriptAct_SetGameObjectScale_11.SetParent(g);
        logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_17.SetParent(g);
        logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_22.SetParent(g);
        logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_25.SetParent(g);
        logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_27.SetParent(g);
        logic_uScriptAct_InvertFloat_uScriptAct_InvertFloat_29.SetParent(g);
        logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_32.SetParent(g);
        logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_34.SetParent(g);
        logic_uScriptAct_SetGameObjectRotation_uScriptAct_SetGameObjectRotation_38.SetParent(g);
        logic_uScriptAct_AddVector3_v2_uScriptAct_AddVector3_v2_86.SetParent(g);}
    
	public void Awake()
	{
    }
    
	/// <summary>
	/// Runs the full name-based lookup first and only then sets the flag, so later syncs refill
	/// only fields that have become null.
	/// </summary>
	public void Start()
	{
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
    
	/// <summary>
	/// Only re-checks the event subscription. The body update itself is driven by the lazerdummy
	/// OnUpdate event, not by this method.
	/// </summary>
	public void Update()
	{
        SyncEventListeners();
    }
    
    public void OnDestroy()
    {
    }
    
    /// <summary>
    /// The handlers ignore sender and arguments. Only the update relay does any work; the late and
    /// fixed update relays have empty bodies.
    /// </summary>
    private void Instance_OnUpdate_0(System.Object o, System.EventArgs e) {
        Relay_OnUpdate_0();}
    
    private void Instance_OnLateUpdate_0(System.Object o, System.EventArgs e) {
        Relay_OnLateUpdate_0();}
    
    private void Instance_OnFixedUpdate_0(System.Object o, System.EventArgs e) {
        Relay_OnFixedUpdate_0();}
    
    /// <summary>
    /// The three position reads must run first, because Relay_In_32 and every node it triggers use
    /// the positions they store. Control then flows 32, 34, 9, 22 and on to the scale and LookAt
    /// steps.
    /// </summary>
    private void Relay_OnUpdate_0() {
          Relay_In_3();
          Relay_In_5();
          Relay_In_7();
          Relay_In_32();}
    
    private void Relay_OnLateUpdate_0() {}
    
    private void Relay_OnFixedUpdate_0() {}
    
    /// <summary>
    ///  Gets the world coordinates of the supplied Transform. If receiving local coordinates is
    ///					 checked, instead supplies local space coordinates.
    /// </summary>
    private void Relay_In_3() {
        { // Set params for this invoke here
        // getLocal_3 stays false, so this reads Start_Pos in world space; the result becomes the
        // root that both distances are measured from.
        logic_uScriptAct_GetPositionFromTransform_target_3 = Start_Pos;}
        
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_3.In(logic_uScriptAct_GetPositionFromTransform_target_3, logic_uScriptAct_GetPositionFromTransform_getLocal_3, out logic_uScriptAct_GetPositionFromTransform_position_3, out logic_uScriptAct_GetPositionFromTransform_forward_3, out logic_uScriptAct_GetPositionFromTransform_right_3, out logic_uScriptAct_GetPositionFromTransform_up_3, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_3);
        local_boddy_Root_UnityEngine_Vector3 = logic_uScriptAct_GetPositionFromTransform_position_3;
    }

    /// <summary>
    /// Stores BoddyEnd's world position as the far point of the current body length measured in
    /// Relay_In_32.
    /// </summary>
    private void Relay_In_5()
    {
        {
            // Set params for this invoke here
            logic_uScriptAct_GetPositionFromTransform_target_5 = BoddyEnd;
        }

        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_5.In(logic_uScriptAct_GetPositionFromTransform_target_5, logic_uScriptAct_GetPositionFromTransform_getLocal_5, out logic_uScriptAct_GetPositionFromTransform_position_5, out logic_uScriptAct_GetPositionFromTransform_forward_5, out logic_uScriptAct_GetPositionFromTransform_right_5, out logic_uScriptAct_GetPositionFromTransform_up_5, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_5);
        local_boddy_End_UnityEngine_Vector3 = logic_uScriptAct_GetPositionFromTransform_position_5;
    }

    /// <summary>
    /// Stores Target's world position, which supplies the wanted length in Relay_In_34 and the base
    /// of the up point in Relay_In_86.
    /// </summary>
    private void Relay_In_7()
    {
        {
            // Set params for this invoke here
            logic_uScriptAct_GetPositionFromTransform_target_7 = Target;
        }

        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_7.In(logic_uScriptAct_GetPositionFromTransform_target_7, logic_uScriptAct_GetPositionFromTransform_getLocal_7, out logic_uScriptAct_GetPositionFromTransform_position_7, out logic_uScriptAct_GetPositionFromTransform_forward_7, out logic_uScriptAct_GetPositionFromTransform_right_7, out logic_uScriptAct_GetPositionFromTransform_up_7, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_7);
        local_Effect_End_UnityEngine_Vector3 = logic_uScriptAct_GetPositionFromTransform_position_7;
    }

    /// <summary>
    /// Divides one float value by another.
    /// </summary>
    private void Relay_In_9() {
        { // Set params for this invoke here
        logic_uScriptAct_DivideFloat_A_9 = local_Distance_System_Single;
        // This is the distance from Start_Pos to BoddyEnd measured this frame, divided by the
        // body's current Z scale so that it stays the unscaled body length.
        logic_uScriptAct_DivideFloat_B_9 = local_body_size_X_System_Single / (null != scaleBody ? scaleBody.transform.localScale.z : 1f);}
        
        // Example: with Start_Pos at the origin, BoddyEnd at (0,0,2), Target at (0,0,6) and
        // scale.z of 1, A is 6, B is 2/1 = 2 and the ratio is 3. If BoddyEnd moves with the scaled
        // body, it reads 6 once scale.z is 3, so B is 6/3 = 2 again and the ratio stays at 3
        // instead of compounding.
        logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_9.In(logic_uScriptAct_DivideFloat_A_9, logic_uScriptAct_DivideFloat_B_9, out logic_uScriptAct_DivideFloat_FloatResult_9, out logic_uScriptAct_DivideFloat_IntResult_9);
        local_scalebodysize_System_Single = logic_uScriptAct_DivideFloat_FloatResult_9;
        
        // Nothing is applied here; the comparison chain decides which scale vector gets built.
        if ( true == logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_9.Out){ Relay_In_22();}
    }
    
    /// <summary>
    ///  Sets the scale of the transform component to a new value for each of the supplied GameObjects.
    /// </summary>
    private void Relay_In_11() {
        {
            int index = (int)0;
		if ( scaleBody_previous != scaleBody || !m_RegisteredForEvents )
		{
			scaleBody_previous = scaleBody;
		}
		// The target array starts empty, so the first call grows it to one slot, and later calls
		// just overwrite slot 0 with the current scaleBody.
		if (logic_uScriptAct_SetGameObjectScale_Target_11.Length <= index) {
        System.Array.Resize< GameObject >(ref logic_uScriptAct_SetGameObjectScale_Target_11, index + 1);
      }
        logic_uScriptAct_SetGameObjectScale_Target_11[index++] = (GameObject)scaleBody;
        }
        { // Set params for this invoke here
        logic_uScriptAct_SetGameObjectScale_Scale_11 = local_bodyscale_UnityEngine_Vector3;}
        
        // Applies local_bodyscale, which the calling branch (Relay_In_17 or Relay_In_25) has just
        // set.
        logic_uScriptAct_SetGameObjectScale_uScriptAct_SetGameObjectScale_11.In(logic_uScriptAct_SetGameObjectScale_Target_11, logic_uScriptAct_SetGameObjectScale_Scale_11);
    }
    
    /// <summary>
    ///  Accepts the X, Y and Z component values as individual inputs in order to create
    ///					 an aggregate Vector3 output.
    /// </summary>
    private void Relay_In_17() {
        { // Set params for this invoke here
        // Reached from Relay_In_22 for ratios of at least 1, and from Relay_In_29 with an inverted
        // value. Either way the value becomes the Z component.
        logic_uScriptAct_SetComponentsVector3_Z_17 = local_scalebodysize_System_Single;}
        
        logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_17.In(logic_uScriptAct_SetComponentsVector3_X_17, logic_uScriptAct_SetComponentsVector3_Y_17, logic_uScriptAct_SetComponentsVector3_Z_17, out logic_uScriptAct_SetComponentsVector3_OutputVector3_17);
        local_bodyscale_UnityEngine_Vector3 = logic_uScriptAct_SetComponentsVector3_OutputVector3_17;
        
        
        // The body is scaled first and then Relay_In_86 aims it; each step runs only when this
        // node reports Out.
        if ( true == logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_17.Out){ Relay_In_11();}
        if ( true == logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_17.Out){ Relay_In_86();}
    }
    
    /// <summary>
    /// Performs the Comparison using Comparison algorithm.
    /// </summary>
    private void Relay_In_22() {
        
        { // Set params for this invoke here
        logic_uScriptCon_CompareFloat_A_22 = local_scalebodysize_System_Single;}
        
        logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_22.In(logic_uScriptCon_CompareFloat_A_22, logic_uScriptCon_CompareFloat_B_22);
        
        // Example: a ratio of 3 runs only Relay_In_17, and 0.5 runs only Relay_In_27. Exactly 1
        // runs both, one after the other, so that frame scales to (1,1,1) and aims twice.
        bool greaterOrEqual = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_22.GreaterThanOrEqualTo;
        bool lessOrEqual = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_22.LessThanOrEqualTo;
        
        if ( greaterOrEqual )
        {
            Relay_In_17();
        }
        
        
        if ( lessOrEqual )
        {
            Relay_In_27();
        }
        
        
    }
    
    /// <summary>
    ///  Accepts the X, Y and Z component values as individual inputs in order to create
    ///					 an aggregate Vector3 output.
    /// </summary>
    private void Relay_In_25() {
        // Builds the unit scale from the fixed X, Y and Z fields, then scales and aims just as
        // Relay_In_17 does.
        logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_25.In(logic_uScriptAct_SetComponentsVector3_X_25, logic_uScriptAct_SetComponentsVector3_Y_25, logic_uScriptAct_SetComponentsVector3_Z_25, out logic_uScriptAct_SetComponentsVector3_OutputVector3_25);
        local_bodyscale_UnityEngine_Vector3 = logic_uScriptAct_SetComponentsVector3_OutputVector3_25;
        
        
        if ( true == logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_25.Out){ Relay_In_11();}
        if ( true == logic_uScriptAct_SetComponentsVector3_uScriptAct_SetComponentsVector3_25.Out){ Relay_In_86();}
    }
    
    /// <summary>
    /// Sets a GameObjects forward vector by taking the supplied target, subtracting
    /// the GameObjects position and normalizing the result to give the direction in world space
    /// having an up vector aligned to worldUp, given as a normalized vector.
    /// </summary>
    private void Relay_LookAt_26() {
        { // Set params for this invoke here
        method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_target_26 = Target;
        // local_87 is the target position plus (0,5,0), so this difference is (0,5,0). LookAt
        // points the forward axis of rotarion_root at Target and uses this as its up hint.
        method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_worldUp_26 = local_87_UnityEngine_Vector3 - local_Effect_End_UnityEngine_Vector3;}
        UnityEngine.Transform method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_LookAt_26 = rotarion_root.GetComponent<UnityEngine.Transform>();
        if (null != method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_LookAt_26)
        {
            method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_LookAt_26.LookAt(method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_target_26, method_Detox_ScriptEditor_Plug_UnityEngine_GameObject_worldUp_26);
        }
    }
    
    /// <summary>
    ///  Performs the Comparison using Comparison algorithm.
    /// </summary>
    private void Relay_In_27() {
        
        { // Set params for this invoke here
        // Reached only for ratios of at most 1. The two distances are never negative, so a ratio
        // below -1 needs a negative divisor in Relay_In_9, for example a negative scale.z.
        logic_uScriptCon_CompareFloat_A_27 = local_scalebodysize_System_Single;}
        
        logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_27.In(logic_uScriptCon_CompareFloat_A_27, logic_uScriptCon_CompareFloat_B_27);
        
        bool greaterOrEqual = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_27.GreaterThanOrEqualTo;
        bool less = logic_uScriptCon_CompareFloat_uScriptCon_CompareFloat_27.LessThan;
        
        if ( greaterOrEqual )
        {
            Relay_In_25();
        }
        
        
        if ( less )
        {
            Relay_In_29();
        }
        
        
    }
    
    /// <summary>
    /// Outputs the result of invert.
    /// </summary>
    private void Relay_In_29() {
        { // Set params for this invoke here
        // Replaces the ratio with InvertFloat's output and sends it on to Relay_In_17, which uses
        // it as the Z scale.
        logic_uScriptAct_InvertFloat_Target_29 = local_scalebodysize_System_Single;}
        
        logic_uScriptAct_InvertFloat_uScriptAct_InvertFloat_29.In(logic_uScriptAct_InvertFloat_Target_29, out logic_uScriptAct_InvertFloat_Value_29);
        local_scalebodysize_System_Single = logic_uScriptAct_InvertFloat_Value_29;
        
        
        if ( true == logic_uScriptAct_InvertFloat_uScriptAct_InvertFloat_29.Out){ Relay_In_17();}
    }
    
    /// <summary>
    /// Calculates the distance between two Vector3s.
    /// </summary>
    private void Relay_In_32() {
        { // Set params for this invoke here
        // Measures the current body length from the root to BoddyEnd; on success Relay_In_34
        // measures the wanted length next.
        logic_uScriptAct_GetVector3Distance_A_32 = local_boddy_Root_UnityEngine_Vector3;
        logic_uScriptAct_GetVector3Distance_B_32 = local_boddy_End_UnityEngine_Vector3;}
        
        logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_32.In(logic_uScriptAct_GetVector3Distance_A_32, logic_uScriptAct_GetVector3Distance_B_32, out logic_uScriptAct_GetVector3Distance_Distance_32);
        local_body_size_X_System_Single = logic_uScriptAct_GetVector3Distance_Distance_32;
        
        
        if ( true == logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_32.Out){ Relay_In_34();}
    }
    
    /// <summary>
    /// Calculates the distance between two Vector3s.
    /// </summary>
    private void Relay_In_34() {
        { // Set params for this invoke here
        // Measures the wanted length from the root to Target; it becomes the numerator in
        // Relay_In_9.
        logic_uScriptAct_GetVector3Distance_A_34 = local_boddy_Root_UnityEngine_Vector3;
        logic_uScriptAct_GetVector3Distance_B_34 = local_Effect_End_UnityEngine_Vector3;}
        
        logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_34.In(logic_uScriptAct_GetVector3Distance_A_34, logic_uScriptAct_GetVector3Distance_B_34, out logic_uScriptAct_GetVector3Distance_Distance_34);
        local_Distance_System_Single = logic_uScriptAct_GetVector3Distance_Distance_34;
        
        
        if ( true == logic_uScriptAct_GetVector3Distance_uScriptAct_GetVector3Distance_34.Out){ Relay_In_9();}
    }
    
    /// <summary>
    /// Sets the local or global rotation of a GameObject to the supplied values on one
    /// or more axes.
    /// </summary>
    private void Relay_In_38() {
        {
            int index = (int)0;
		if ( rotarion_root_previous != rotarion_root || !m_RegisteredForEvents )
		{
			rotarion_root_previous = rotarion_root;
		}
		// Grows the empty target array to one slot the first time and then reuses slot 0 for
		// rotarion_root, as Relay_In_11 does for scaleBody.
		if (logic_uScriptAct_SetGameObjectRotation_Target_38.Length <= index) {
        System.Array.Resize< GameObject >(ref logic_uScriptAct_SetGameObjectRotation_Target_38, index + 1);
      }
        logic_uScriptAct_SetGameObjectRotation_Target_38[index++] = (GameObject)rotarion_root;
        }
        { // Set params for this invoke here
        // The public fields cross axes here: w drives X, z drives Y and y drives Z. The node is
        // given self space, no ignored axis and AsOffset set to true.
        logic_uScriptAct_SetGameObjectRotation_XDegrees_38 = w;
        logic_uScriptAct_SetGameObjectRotation_YDegrees_38 = z;
        logic_uScriptAct_SetGameObjectRotation_ZDegrees_38 = y;}
        
        logic_uScriptAct_SetGameObjectRotation_uScriptAct_SetGameObjectRotation_38.In(logic_uScriptAct_SetGameObjectRotation_Target_38, logic_uScriptAct_SetGameObjectRotation_XDegrees_38, logic_uScriptAct_SetGameObjectRotation_YDegrees_38, logic_uScriptAct_SetGameObjectRotation_ZDegrees_38, logic_uScriptAct_SetGameObjectRotation_IgnoreX_38, logic_uScriptAct_SetGameObjectRotation_IgnoreY_38, logic_uScriptAct_SetGameObjectRotation_IgnoreZ_38, logic_uScriptAct_SetGameObjectRotation_CoordinateSystem_38, logic_uScriptAct_SetGameObjectRotation_AsOffset_38);
    }
    
    /// <summary>
    ///  Adds a Vector3 value to another Vector value.
    /// </summary>
    private void Relay_In_86() {
        { // Set params for this invoke here
        // Adds the fixed (0,5,0) in B_86 to the target position. Relay_LookAt_26 uses only the
        // difference, so the target position cancels out.
        logic_uScriptAct_AddVector3_v2_A_86 = local_Effect_End_UnityEngine_Vector3;}
        
        logic_uScriptAct_AddVector3_v2_uScriptAct_AddVector3_v2_86.In(logic_uScriptAct_AddVector3_v2_A_86, logic_uScriptAct_AddVector3_v2_B_86, out logic_uScriptAct_AddVector3_v2_Result_86);
        local_87_UnityEngine_Vector3 = logic_uScriptAct_AddVector3_v2_Result_86;
        
        
        // Aiming happens only after the up point has been refreshed for this frame's target
        // position.
        if ( true == logic_uScriptAct_AddVector3_v2_uScriptAct_AddVector3_v2_86.Out){ Relay_LookAt_26();}
    }
    
    }
