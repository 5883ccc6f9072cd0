/*
 * Each update tick, the class turns the rotationbody GameObject by a rotation built from the
 * positions of two transforms, baseobj and targetobj. It finds a master object through
 * uScript_MasterComponent.LatestMaster, gets or adds a uScript_Update component there, and
 * subscribes to its OnUpdate, OnLateUpdate and OnFixedUpdate events. Only OnUpdate does any work.
 * It reads the base position, then the target position, and each read starts the same chain:
 * subtract the vectors, build a quaternion from the difference, split it into x, y, z and w, add
 * the public x, y, z and w fields to them, rebuild it, and set it on rotationbody in world space.
 * The private local_* fields carry values from one step of the chain to the next.
 */
using System;
using UnityEngine;

[System.Serializable]
[NodePath("Graphs")]
[FriendlyNameAttribute("lookta_Test", "")]
public class lookat_Test : uScriptLogic
{
    private GameObject parentGameObject;
    private uScript_GUI thisScriptsOnGuiListener;
    /// <summary>
    /// Tells the sync methods whether to look the master and rotationbody up again. While it is
    /// false, they redo the lookup on every call. Start and OnEnable set it true after their sync,
    /// and OnDisable clears it so the next enable subscribes again.
    /// </summary>
    private bool m_RegisteredForEvents = false;
    /// <summary>
    /// Its world position, read with getLocal false, is passed to the subtraction as A. targetobj's
    /// position is passed as B.
    /// </summary>
    public UnityEngine.Transform baseobj;
    /// <summary>
    /// These four fields carry the quaternion components from Relay_In_17 through the adders to
    /// Relay_In_18. Each adder writes its sum back into the same field it read.
    /// </summary>
    private System.Single local_w_out_System_Single;
    private System.Single local_x_out_System_Single;
    private System.Single local_y_out_System_Single;
    private System.Single local_z_out_System_Single;
    /// <summary>
    /// The object whose rotation Relay_In_12 sets. SyncUnityHooks replaces it with the object found
    /// at the path "/_uScript/base" when it is null or before registration.
    /// </summary>
    public UnityEngine.GameObject rotationbody;
    /// <summary>
    /// Records the last rotationbody seen. The code only assigns it and never reads it back to
    /// decide anything.
    /// </summary>
    private GameObject rotationbody_previous;
    public UnityEngine.Transform targetobj;
    /// <summary>
    /// These offsets are added, one per component, to the computed quaternion before it is applied.
    /// For example, an x component of 0.5 with x set to 0.25 becomes 0.75.
    /// </summary>
    public System.Single w;
    public System.Single x;
    public System.Single y;
    public System.Single z;
    #region Local variables
    /// <summary>
    /// local_11 holds the quaternion built from the direction vector. local_27 holds the rebuilt
    /// quaternion after the offsets, which is the one applied to rotationbody.
    /// </summary>
    private UnityEngine.Quaternion local_11_UnityEngine_Quaternion = new UnityEngine.Quaternion( (float)0, (float)0, (float)0, (float)0);
    private UnityEngine.Quaternion local_27_UnityEngine_Quaternion = new UnityEngine.Quaternion( (float)0, (float)0, (float)0, (float)0);
    /// <summary>
    /// local_8 holds the subtraction result. basepos and targetpos keep their last values between
    /// calls, so a chain can run with one fresh position and one from an earlier pass.
    /// </summary>
    private UnityEngine.Vector3 local_8_UnityEngine_Vector3 = new Vector3( (float)0, (float)0, (float)0 );
    private UnityEngine.Vector3 local_basepos_UnityEngine_Vector3 = new Vector3( (float)0, (float)0, (float)0 );
    private UnityEngine.Vector3 local_targetpos_UnityEngine_Vector3 = new Vector3( (float)0, (float)0, (float)0 );
    #endregion


    #region Instances
    private uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_0 = new uScriptAct_GetPositionFromTransform( );
    /// <summary>
    /// The relays do not test these flag fields. They read each action instance's Out property
    /// instead.
    /// </summary>
    private System.Boolean logic_uScriptAct_GetPositionFromTransform_Out_0 = true;
    private UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_0;
    /// <summary>
    /// Both position reads pass false here, and nothing in this class changes it.
    /// </summary>
    private System.Boolean logic_uScriptAct_GetPositionFromTransform_getLocal_0 = (bool)false;
    private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_0;
    private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_0;
    private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_0;
    private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_0;
    private UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_0;
    private uScriptAct_GetPositionFromTransform logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_1 = new uScriptAct_GetPositionFromTransform( );
    private System.Boolean logic_uScriptAct_GetPositionFromTransform_Out_1 = true;
    private UnityEngine.Transform logic_uScriptAct_GetPositionFromTransform_target_1;
    private System.Boolean logic_uScriptAct_GetPositionFromTransform_getLocal_1 = (bool)false;
    private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_position_1;
    private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_forward_1;
    private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_right_1;
    private UnityEngine.Vector3 logic_uScriptAct_GetPositionFromTransform_up_1;
    private UnityEngine.Matrix4x4 logic_uScriptAct_GetPositionFromTransform_worldMatrix_1;
    private uScriptAct_SubtractVector3 logic_uScriptAct_SubtractVector3_uScriptAct_SubtractVector3_7 = new uScriptAct_SubtractVector3( );
    private UnityEngine.Vector3 logic_uScriptAct_SubtractVector3_A_7 = new Vector3( );
    private UnityEngine.Vector3 logic_uScriptAct_SubtractVector3_B_7 = new Vector3( );
    private System.Boolean logic_uScriptAct_SubtractVector3_Out_7 = true;
    private UnityEngine.Vector3 logic_uScriptAct_SubtractVector3_Result_7;
    private uScriptAct_QuaternionFromVectors logic_uScriptAct_QuaternionFromVectors_uScriptAct_QuaternionFromVectors_10 = new uScriptAct_QuaternionFromVectors( );
    private UnityEngine.Vector3 logic_uScriptAct_QuaternionFromVectors_forward_10 = new Vector3( );
    /// <summary>
    /// This is passed as the up argument on every call. Nothing in this class assigns it after
    /// initialization, so it stays (0,0,0).
    /// </summary>
    private UnityEngine.Vector3 logic_uScriptAct_QuaternionFromVectors_up_10 = new Vector3( (float)0, (float)0, (float)0 );
    private System.Boolean logic_uScriptAct_QuaternionFromVectors_Out_10 = true;
    private UnityEngine.Quaternion logic_uScriptAct_QuaternionFromVectors_result_10;
    private uScriptAct_SetGameObjectRotationQ logic_uScriptAct_SetGameObjectRotationQ_uScriptAct_SetGameObjectRotationQ_12 = new uScriptAct_SetGameObjectRotationQ( );
    /// <summary>
    /// Starts empty. Relay_In_12 grows it to length 1 on the first call, then reuses that one slot
    /// for rotationbody.
    /// </summary>
    private UnityEngine.GameObject[] logic_uScriptAct_SetGameObjectRotationQ_Target_12 = new UnityEngine.GameObject[] {};
    private UnityEngine.Quaternion logic_uScriptAct_SetGameObjectRotationQ_Rotation_12 = default(Quaternion);
    /// <summary>
    /// Every call passes Space.World and AsOffset false, so the rotation is applied in world space
    /// and not as an offset.
    /// </summary>
    private UnityEngine.Space logic_uScriptAct_SetGameObjectRotationQ_CoordinateSystem_12 = (UnityEngine.Space)UnityEngine.Space.World;
    private System.Boolean logic_uScriptAct_SetGameObjectRotationQ_AsOffset_12 = (bool)false;
    private System.Boolean logic_uScriptAct_SetGameObjectRotationQ_Out_12 = true;
    private uScriptAct_GetComponentsQuaternion logic_uScriptAct_GetComponentsQuaternion_uScriptAct_GetComponentsQuaternion_17 = new uScriptAct_GetComponentsQuaternion( );
    private UnityEngine.Quaternion logic_uScriptAct_GetComponentsQuaternion_InputQuaternion_17 = new UnityEngine.Quaternion( );
    private System.Boolean logic_uScriptAct_GetComponentsQuaternion_Out_17 = true;
    private System.Single logic_uScriptAct_GetComponentsQuaternion_X_17;
    private System.Single logic_uScriptAct_GetComponentsQuaternion_Y_17;
    private System.Single logic_uScriptAct_GetComponentsQuaternion_Z_17;
    private System.Single logic_uScriptAct_GetComponentsQuaternion_W_17;
    private uScriptAct_SetComponentsQuaternion logic_uScriptAct_SetComponentsQuaternion_uScriptAct_SetComponentsQuaternion_18 = new uScriptAct_SetComponentsQuaternion( );
    private System.Boolean logic_uScriptAct_SetComponentsQuaternion_Out_18 = true;
    private System.Single logic_uScriptAct_SetComponentsQuaternion_X_18;
    private System.Single logic_uScriptAct_SetComponentsQuaternion_Y_18;
    private System.Single logic_uScriptAct_SetComponentsQuaternion_Z_18;
    private System.Single logic_uScriptAct_SetComponentsQuaternion_W_18;
    private UnityEngine.Quaternion logic_uScriptAct_SetComponentsQuaternion_OutputQuaternion_18;
    /// <summary>
    /// There are four adders, one per quaternion component. They run in the order x (22), y (20), z
    /// (21), w (19).
    /// </summary>
    private uScriptAct_AddFloat_v2 logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_19 = new uScriptAct_AddFloat_v2( );
    private System.Boolean logic_uScriptAct_AddFloat_v2_Out_19 = true;
    private System.Single logic_uScriptAct_AddFloat_v2_A_19;
    private System.Single logic_uScriptAct_AddFloat_v2_B_19;
    private System.Single logic_uScriptAct_AddFloat_v2_FloatResult_19;
    private System.Int32 logic_uScriptAct_AddFloat_v2_IntResult_19;
    private uScriptAct_AddFloat_v2 logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_20 = new uScriptAct_AddFloat_v2( );
    private System.Boolean logic_uScriptAct_AddFloat_v2_Out_20 = true;
    private System.Single logic_uScriptAct_AddFloat_v2_A_20;
    private System.Single logic_uScriptAct_AddFloat_v2_B_20;
    private System.Single logic_uScriptAct_AddFloat_v2_FloatResult_20;
    private System.Int32 logic_uScriptAct_AddFloat_v2_IntResult_20;
    private uScriptAct_AddFloat_v2 logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_21 = new uScriptAct_AddFloat_v2( );
    private System.Boolean logic_uScriptAct_AddFloat_v2_Out_21 = true;
    private System.Single logic_uScriptAct_AddFloat_v2_A_21;
    private System.Single logic_uScriptAct_AddFloat_v2_B_21;
    private System.Single logic_uScriptAct_AddFloat_v2_FloatResult_21;
    private System.Int32 logic_uScriptAct_AddFloat_v2_IntResult_21;
    private uScriptAct_AddFloat_v2 logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_22 = new uScriptAct_AddFloat_v2( );
    private System.Boolean logic_uScriptAct_AddFloat_v2_Out_22 = true;
    private System.Single logic_uScriptAct_AddFloat_v2_A_22;
    private System.Single logic_uScriptAct_AddFloat_v2_B_22;
    private System.Single logic_uScriptAct_AddFloat_v2_FloatResult_22;
    private System.Int32 logic_uScriptAct_AddFloat_v2_IntResult_22;
    #endregion

    #region Event Listener Instance Variables
    /// <summary>
    /// Caches the master GameObject that owns the uScript_Update component. Unregistering must use
    /// the same component the handlers were added to.
    /// </summary>
    private GameObject event_UnityEngine_GameObject_Instance_2;
    #endregion

    #region Properties

    #endregion

    public lookat_Test()
    {
    }
    /// <summary>
    /// Called from Start. It runs the listener sync, then resolves rotationbody by path if needed.
    /// </summary>
    private void SyncUnityHooks()
    {
        SyncEventListeners();
        if ((null == rotationbody) || m_RegisteredForEvents == false)
        {
            // The lookup runs when rotationbody is null or the flag is still false. If the path
            // matches nothing, rotationbody becomes null.
            rotationbody = UnityEngine.GameObject.Find("/_uScript/base");
        }

        if (rotationbody_previous != rotationbody || m_RegisteredForEvents == false)
        {
            rotationbody_previous = rotationbody;
        }
    }
    /// <summary>
    /// Called from OnEnable. It does the same work as SyncUnityHooks without the path lookup, so an
    /// assigned or already-found rotationbody is kept.
    /// </summary>
    private void RegisterForUnityHooks()
    {
        SyncEventListeners();
        if (rotationbody_previous != rotationbody || m_RegisteredForEvents == false)
        {
            rotationbody_previous = rotationbody;
        }
    }
    /// <summary>
    /// Also runs from Update every frame. Once the flag is true and a master is cached, it does
    /// nothing. Each call while the flag is false adds another set of the three handlers, which is
    /// why callers set the flag right after syncing.
    /// </summary>
    private void SyncEventListeners()
    {
        if ((null == event_UnityEngine_GameObject_Instance_2) || m_RegisteredForEvents == false)
        {
            // If no master exists yet, the cache stays null and the next call tries again.
            event_UnityEngine_GameObject_Instance_2 = uScript_MasterComponent.LatestMaster;
            if (null != event_UnityEngine_GameObject_Instance_2)
            {
                uScript_Update.uScriptEventHandler event_UnityEngine_GameObject_Instance_2_Function;
                uScript_Update listener = event_UnityEngine_GameObject_Instance_2.GetComponent<uScript_Update>();
                // The component is added only when missing, so several graphs can share one
                // uScript_Update on the master.
                if ( null == listener ) { listener = event_UnityEngine_GameObject_Instance_2.AddComponent<uScript_Update>(); }
                if (null != listener)
                {
                    listener.OnUpdate += event_UnityEngine_GameObject_Instance_2_Function = new uScript_Update.uScriptEventHandler(Instance_OnUpdate_2);
                    listener.OnLateUpdate += event_UnityEngine_GameObject_Instance_2_Function = new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_2);
                    listener.OnFixedUpdate += event_UnityEngine_GameObject_Instance_2_Function = new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_2);
                }
            }
        }
    }
    /// <summary>
    /// Removal works with fresh delegate objects because C# delegates compare equal when they share
    /// the same target instance and method.
    /// </summary>
    private void UnregisterEventListeners()
    {
        if (null != event_UnityEngine_GameObject_Instance_2)
        {
            uScript_Update.uScriptEventHandler event_UnityEngine_GameObject_Instance_2_Function;
            uScript_Update listener = event_UnityEngine_GameObject_Instance_2.GetComponent<uScript_Update>();
            if ( null != listener )
            {
                listener.OnUpdate -= event_UnityEngine_GameObject_Instance_2_Function = new uScript_Update.uScriptEventHandler(Instance_OnUpdate_2);
                listener.OnLateUpdate -= event_UnityEngine_GameObject_Instance_2_Function = new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_2);
                listener.OnFixedUpdate -= event_UnityEngine_GameObject_Instance_2_Function = new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_2);
            }
        }
    }
    /// <summary>
    /// Forwards the owning GameObject to every action instance, so each node gets the same parent
    /// as the graph.
    /// </summary>
    public override void SetParent(GameObject g)
    {
        parentGameObject = g;
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_0.SetParent(g);
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_1.SetParent(g);
        logic_uScriptAct_SubtractVector3_uScriptAct_SubtractVector3_7.SetParent(g);
        logic_uScriptAct_QuaternionFromVectors_uScriptAct_QuaternionFromVectors_10.SetParent(g);
        logic_uScriptAct_SetGameObjectRotationQ_uScriptAct_SetGameObjectRotationQ_12.SetParent(g);
        logic_uScriptAct_GetComponentsQuaternion_uScriptAct_GetComponentsQuaternion_17.SetParent(g);
        logic_uScriptAct_SetComponentsQuaternion_uScriptAct_SetComponentsQuaternion_18.SetParent(g);
        logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_19.SetParent(g);
        logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_20.SetParent(g);
        logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_21.SetParent(g);
        logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_22.SetParent(g);
    }
    public void Awake()
    {
    }
    /// <summary>
    /// The sync runs before the flag is set true, so on this call the lookups treat the object as
    /// unregistered.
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
    /// <summary>
    /// Clearing the flag here makes the next OnEnable or Update fetch LatestMaster again and
    /// subscribe fresh handlers.
    /// </summary>
    public void OnDisable()
    {
        UnregisterEventListeners();
        m_RegisteredForEvents = false;
    }
    public void Update()
    {
        SyncEventListeners();
    }
    public void OnDestroy()
    {
    }
    /// <summary>
    /// These three handlers adapt uScript_Update's event signature to the parameterless relays. The
    /// sender and arguments are ignored.
    /// </summary>
    void Instance_OnUpdate_2(object o, System.EventArgs e)
    {
        Relay_OnUpdate_2();
    }
    void Instance_OnLateUpdate_2(object o, System.EventArgs e)
    {
        Relay_OnLateUpdate_2();
    }
    void Instance_OnFixedUpdate_2(object o, System.EventArgs e)
    {
        Relay_OnFixedUpdate_2();
    }
    /// <summary>
    /// Reads baseobj's position into local_basepos, then, if the action reports Out, runs the whole
    /// rotation chain starting at Relay_In_7.
    /// </summary>
    void Relay_In_0()
    {
        logic_uScriptAct_GetPositionFromTransform_target_0 = baseobj;
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_0.In(logic_uScriptAct_GetPositionFromTransform_target_0, logic_uScriptAct_GetPositionFromTransform_getLocal_0, out logic_uScriptAct_GetPositionFromTransform_position_0, out logic_uScriptAct_GetPositionFromTransform_forward_0, out logic_uScriptAct_GetPositionFromTransform_right_0, out logic_uScriptAct_GetPositionFromTransform_up_0, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_0);
        local_basepos_UnityEngine_Vector3 = logic_uScriptAct_GetPositionFromTransform_position_0;
        
        bool test_0 = logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_0.Out;
        if ( test_0 == true )
        {
            Relay_In_7();
        }
    }
    
    /// <summary>
    /// Same as Relay_In_0 but for targetobj. The second chain run uses both positions from this
    /// tick.
    /// </summary>
    void Relay_In_1()
    {
        logic_uScriptAct_GetPositionFromTransform_target_1 = targetobj;
        logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_1.In(logic_uScriptAct_GetPositionFromTransform_target_1, logic_uScriptAct_GetPositionFromTransform_getLocal_1, out logic_uScriptAct_GetPositionFromTransform_position_1, out logic_uScriptAct_GetPositionFromTransform_forward_1, out logic_uScriptAct_GetPositionFromTransform_right_1, out logic_uScriptAct_GetPositionFromTransform_up_1, out logic_uScriptAct_GetPositionFromTransform_worldMatrix_1);
        local_targetpos_UnityEngine_Vector3 = logic_uScriptAct_GetPositionFromTransform_position_1;
        
        bool test_0 = logic_uScriptAct_GetPositionFromTransform_uScriptAct_GetPositionFromTransform_1.Out;
        if ( test_0 == true )
        {
            Relay_In_7();
        }
    }
    
    /// <summary>
    /// The chain runs twice per tick. On the first tick, targetpos is still (0,0,0) during the
    /// first pass, so that pass works from the base position against the zero vector. The second
    /// pass uses both fresh positions and sets the rotation that remains.
    /// </summary>
    void Relay_OnUpdate_2()
    {
        Relay_In_0();
        Relay_In_1();
    }
    
    /// <summary>
    /// Subscribed to the late and fixed update events, but both bodies are empty, so those events
    /// have no effect.
    /// </summary>
    void Relay_OnLateUpdate_2()
    {
    }
    
    void Relay_OnFixedUpdate_2()
    {
    }
    
    /// <summary>
    /// Passes base position as A and target position as B to the subtraction action. It stores the
    /// result in local_8 for the quaternion step.
    /// </summary>
    void Relay_In_7()
    {
        logic_uScriptAct_SubtractVector3_A_7 = local_basepos_UnityEngine_Vector3;
        logic_uScriptAct_SubtractVector3_B_7 = local_targetpos_UnityEngine_Vector3;
        logic_uScriptAct_SubtractVector3_uScriptAct_SubtractVector3_7.In(logic_uScriptAct_SubtractVector3_A_7, logic_uScriptAct_SubtractVector3_B_7, out logic_uScriptAct_SubtractVector3_Result_7);
        local_8_UnityEngine_Vector3 = logic_uScriptAct_SubtractVector3_Result_7;
        
        bool test_0 = logic_uScriptAct_SubtractVector3_uScriptAct_SubtractVector3_7.Out;
        if ( test_0 == true )
        {
            Relay_In_10();
        }
    }
    
    /// <summary>
    /// Uses local_8 as the forward vector together with the fixed up vector. The resulting
    /// quaternion goes to local_11, and the chain continues into the component split.
    /// </summary>
    void Relay_In_10()
    {
        logic_uScriptAct_QuaternionFromVectors_forward_10 = local_8_UnityEngine_Vector3;
        logic_uScriptAct_QuaternionFromVectors_uScriptAct_QuaternionFromVectors_10.In(logic_uScriptAct_QuaternionFromVectors_forward_10, logic_uScriptAct_QuaternionFromVectors_up_10, out logic_uScriptAct_QuaternionFromVectors_result_10);
        local_11_UnityEngine_Quaternion = logic_uScriptAct_QuaternionFromVectors_result_10;
        
        bool test_0 = logic_uScriptAct_QuaternionFromVectors_uScriptAct_QuaternionFromVectors_10.Out;
        if ( test_0 == true )
        {
            Relay_In_17();
        }
    }
    
    /// <summary>
    /// Writes rotationbody into slot 0 of the target array and applies local_27 to it. If
    /// rotationbody is null, a null entry is what the action receives.
    /// </summary>
    void Relay_In_12()
    {
        int index = 0;
        if (rotationbody_previous != rotationbody || m_RegisteredForEvents == false)
        {
            rotationbody_previous = rotationbody;
        }

        // Grows the array only when it is too short for index 0. After the first call, its length
        // stays 1.
        if ( logic_uScriptAct_SetGameObjectRotationQ_Target_12.Length <= index ) {
            System.Array.Resize<UnityEngine.GameObject>( ref logic_uScriptAct_SetGameObjectRotationQ_Target_12, index + 1 );
        }
        logic_uScriptAct_SetGameObjectRotationQ_Target_12[ index++ ] = rotationbody;
        logic_uScriptAct_SetGameObjectRotationQ_Rotation_12 = local_27_UnityEngine_Quaternion;
        logic_uScriptAct_SetGameObjectRotationQ_uScriptAct_SetGameObjectRotationQ_12.In(logic_uScriptAct_SetGameObjectRotationQ_Target_12, logic_uScriptAct_SetGameObjectRotationQ_Rotation_12, logic_uScriptAct_SetGameObjectRotationQ_CoordinateSystem_12, logic_uScriptAct_SetGameObjectRotationQ_AsOffset_12);
    }
    
    /// <summary>
    /// Splits local_11 into the four shared component fields. It then starts the adders with x;
    /// each adder calls the next on success, ending at Relay_In_18.
    /// </summary>
    void Relay_In_17()
    {
        logic_uScriptAct_GetComponentsQuaternion_InputQuaternion_17 = local_11_UnityEngine_Quaternion;
        logic_uScriptAct_GetComponentsQuaternion_uScriptAct_GetComponentsQuaternion_17.In(logic_uScriptAct_GetComponentsQuaternion_InputQuaternion_17, out logic_uScriptAct_GetComponentsQuaternion_X_17, out logic_uScriptAct_GetComponentsQuaternion_Y_17, out logic_uScriptAct_GetComponentsQuaternion_Z_17, out logic_uScriptAct_GetComponentsQuaternion_W_17);
        local_x_out_System_Single = logic_uScriptAct_GetComponentsQuaternion_X_17;
        local_y_out_System_Single = logic_uScriptAct_GetComponentsQuaternion_Y_17;
        local_z_out_System_Single = logic_uScriptAct_GetComponentsQuaternion_Z_17;
        local_w_out_System_Single = logic_uScriptAct_GetComponentsQuaternion_W_17;
        
        bool test_0 = logic_uScriptAct_GetComponentsQuaternion_uScriptAct_GetComponentsQuaternion_17.Out;
        if ( test_0 == true )
        {
            Relay_In_22();
        }
    }
    
    /// <summary>
    /// Rebuilds a quaternion from the four offset components into local_27. Only then does it
    /// continue to Relay_In_12, so the rotation applied always includes all four offsets.
    /// </summary>
    void Relay_In_18()
    {
        logic_uScriptAct_SetComponentsQuaternion_X_18 = local_x_out_System_Single;
        logic_uScriptAct_SetComponentsQuaternion_Y_18 = local_y_out_System_Single;
        logic_uScriptAct_SetComponentsQuaternion_Z_18 = local_z_out_System_Single;
        logic_uScriptAct_SetComponentsQuaternion_W_18 = local_w_out_System_Single;
        logic_uScriptAct_SetComponentsQuaternion_uScriptAct_SetComponentsQuaternion_18.In(logic_uScriptAct_SetComponentsQuaternion_X_18, logic_uScriptAct_SetComponentsQuaternion_Y_18, logic_uScriptAct_SetComponentsQuaternion_Z_18, logic_uScriptAct_SetComponentsQuaternion_W_18, out logic_uScriptAct_SetComponentsQuaternion_OutputQuaternion_18);
        local_27_UnityEngine_Quaternion = logic_uScriptAct_SetComponentsQuaternion_OutputQuaternion_18;
        
        bool test_0 = logic_uScriptAct_SetComponentsQuaternion_uScriptAct_SetComponentsQuaternion_18.Out;
        if ( test_0 == true )
        {
            Relay_In_12();
        }
    }
    
    /// <summary>
    /// The last adder, for w. Its success leads on to the rebuild in Relay_In_18.
    /// </summary>
    void Relay_In_19()
    {
        logic_uScriptAct_AddFloat_v2_A_19 = local_w_out_System_Single;
        logic_uScriptAct_AddFloat_v2_B_19 = w;
        logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_19.In(logic_uScriptAct_AddFloat_v2_A_19, logic_uScriptAct_AddFloat_v2_B_19, out logic_uScriptAct_AddFloat_v2_FloatResult_19, out logic_uScriptAct_AddFloat_v2_IntResult_19);
        local_w_out_System_Single = logic_uScriptAct_AddFloat_v2_FloatResult_19;
        
        bool test_0 = logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_19.Out;
        if ( test_0 == true )
        {
            Relay_In_18();
        }
    }
    
    /// <summary>
    /// Adds the y field to the y component, then continues to the z adder.
    /// </summary>
    void Relay_In_20()
    {
        logic_uScriptAct_AddFloat_v2_A_20 = local_y_out_System_Single;
        logic_uScriptAct_AddFloat_v2_B_20 = y;
        logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_20.In(logic_uScriptAct_AddFloat_v2_A_20, logic_uScriptAct_AddFloat_v2_B_20, out logic_uScriptAct_AddFloat_v2_FloatResult_20, out logic_uScriptAct_AddFloat_v2_IntResult_20);
        local_y_out_System_Single = logic_uScriptAct_AddFloat_v2_FloatResult_20;
        
        bool test_0 = logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_20.Out;
        if ( test_0 == true )
        {
            Relay_In_21();
        }
    }
    
    /// <summary>
    /// Adds the z field to the z component, then continues to the w adder.
    /// </summary>
    void Relay_In_21()
    {
        logic_uScriptAct_AddFloat_v2_A_21 = local_z_out_System_Single;
        logic_uScriptAct_AddFloat_v2_B_21 = z;
        logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_21.In(logic_uScriptAct_AddFloat_v2_A_21, logic_uScriptAct_AddFloat_v2_B_21, out logic_uScriptAct_AddFloat_v2_FloatResult_21, out logic_uScriptAct_AddFloat_v2_IntResult_21);
        local_z_out_System_Single = logic_uScriptAct_AddFloat_v2_FloatResult_21;
        
        bool test_0 = logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_21.Out;
        if ( test_0 == true )
        {
            Relay_In_19();
        }
    }
    
    /// <summary>
    /// The first adder, for x, reached from Relay_In_17. It continues to the y adder.
    /// </summary>
    void Relay_In_22()
    {
        logic_uScriptAct_AddFloat_v2_A_22 = local_x_out_System_Single;
        logic_uScriptAct_AddFloat_v2_B_22 = x;
        logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_22.In(logic_uScriptAct_AddFloat_v2_A_22, logic_uScriptAct_AddFloat_v2_B_22, out logic_uScriptAct_AddFloat_v2_FloatResult_22, out logic_uScriptAct_AddFloat_v2_IntResult_22);
        local_x_out_System_Single = logic_uScriptAct_AddFloat_v2_FloatResult_22;
        
        bool test_0 = logic_uScriptAct_AddFloat_v2_uScriptAct_AddFloat_v2_22.Out;
        if ( test_0 == true )
        {
            Relay_In_20();
        }
    }
    
}
