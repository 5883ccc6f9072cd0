/*
 * Counts update frames on a parent GameObject and, when the count divides evenly by ticknumber,
 * clones targetobj and destroys the clone after delettime seconds. SetParent supplies the parent,
 * and OnEnable or Start use it to hook the uScript_Update component's OnUpdate event. Each
 * OnUpdate runs one chain: Relay_In_16 increments basenumber, and Relay_In_3, 13 and 12 compute
 * basenumber minus ticknumber times the integer quotient. Relay_In_5 compares that remainder with
 * zero: equality leads through Relay_In_24 and Relay_In_8 to cloning and Relay_In_18 to
 * destruction, and the other comparison outputs go to the log node. Relay_In_20 then resets
 * basenumber to 0 once it exceeds 2000.
 */
using System;


[FriendlyName("spwanitem_beta","")]
[NodePath("Graphs")]

[System.Serializable]
public class spwanitem_beta : uScriptLogic
{
   
	/// <summary>
	/// Passes the parent to every node instance and fills both owner connections.
	/// RegisterForUnityHooks subscribes only when owner_Connection_7 is non-null, so the parent set
	/// here decides whether OnEnable hooks the update events.
	/// </summary>
	public override void SetParent(UnityEngine.GameObject g) 
	{
		parentGameObject = g;
		logic_uScriptAct_DivideInt_uScriptAct_DivideInt_3.SetParent(g);
		logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5.SetParent(g);
		logic_uScriptAct_Log_uScriptAct_Log_6.SetParent(g);
		logic_uScriptAct_CloneGameObject_uScriptAct_CloneGameObject_8.SetParent(g);
		logic_uScriptAct_SubtractInt_uScriptAct_SubtractInt_12.SetParent(g);
		logic_uScriptAct_MultiplyInt_v2_uScriptAct_MultiplyInt_v2_13.SetParent(g);
		logic_uScriptAct_AddInt_v2_uScriptAct_AddInt_v2_16.SetParent(g);
		logic_uScriptAct_Destroy_uScriptAct_Destroy_18.SetParent(g);
		logic_uScriptCon_CompareInt_uScriptCon_CompareInt_20.SetParent(g);
		logic_uScriptAct_SetInt_uScriptAct_SetInt_21.SetParent(g);
		logic_uScriptAct_GetTransform_uScriptAct_GetTransform_24.SetParent(g);
// owner_Connection_7 is where the uScript_Update handlers are attached; owner_Connection_25 is the
// object whose transform Relay_In_24 reads.
owner_Connection_7 = parentGameObject;
owner_Connection_25 = parentGameObject;
	}
	private UnityEngine.GameObject parentGameObject;
    
/// <summary>
/// Seconds passed as the delay to the destroy node for each clone.
/// </summary>
public float delettime = 2f;
/// <summary>
/// Clone interval in updates, used as the divisor in Relay_In_3 and the multiplier in Relay_In_13.
/// With 5, clones happen when basenumber is 5, 10, 15 and so on.
/// </summary>
public int ticknumber = 5;


#region Variables
	//UnityEngine.GameObject
	private UnityEngine.GameObject local_0_UnityEngine_GameObject = null;
	/// <summary>
	/// Each *_previous field is copied from its current value when the two differ or events are not
	/// yet registered; nothing else in the class reads them.
	/// </summary>
	private UnityEngine.GameObject local_0_UnityEngine_GameObject_previous = null;
	//System.Int32
	private System.Int32 local_10_System_Int32 = (int)0;
	//System.Int32
	private System.Int32 local_11_System_Int32 = (int)0;
	//System.Int32
	private System.Int32 local_14_System_Int32 = (int)0;
	//System.Int32
	private System.Int32 local_15_System_Int32 = (int)0;
	//UnityEngine.Transform
	private UnityEngine.Transform local_23_UnityEngine_Transform = default(UnityEngine.Transform);
	//System.Int32
	private System.Int32 local_basenumber_System_Int32 = (int)0;
	//UnityEngine.GameObject
	public UnityEngine.GameObject targetobj = null;
	private UnityEngine.GameObject targetobj_previous = null;
    private UnityEngine.GameObject owner_Connection_7 = null;
    private UnityEngine.GameObject owner_Connection_25 = null;
    private int logic_uScriptAct_DivideInt_A_3 = (int)0;
    private int logic_uScriptAct_DivideInt_B_3 = (int)0;
    private int logic_uScriptAct_DivideInt_IntResult_3;
    private float logic_uScriptAct_DivideInt_FloatResult_3;
    private int logic_uScriptCon_CompareInt_A_5 = (int)0;
    private int logic_uScriptCon_CompareInt_B_5 = (int)0;
    //logic_uScriptAct_Log_Prefix_6 System.Object
    private object logic_uScriptAct_Log_Prefix_6 = ((object)(string.Empty));
    //logic_uScriptAct_Log_Target_6 System.Object[]
    private object[] logic_uScriptAct_Log_Target_6 = new object[]{};
    //logic_uScriptAct_Log_Postfix_6 System.Object
    private object logic_uScriptAct_Log_Postfix_6 = ((object)(string.Empty));
    private UnityEngine.GameObject logic_uScriptAct_CloneGameObject_Target_8 = null;
    private bool logic_uScriptAct_CloneGameObject_DoNotRename_8 = (bool)false;
    private UnityEngine.GameObject logic_uScriptAct_CloneGameObject_Clone_8;
    private UnityEngine.Transform logic_uScriptAct_CloneGameObject_CloneTransform_8;
    private int logic_uScriptAct_CloneGameObject_InstanceID_8;
    private int logic_uScriptAct_SubtractInt_A_12 = (int)0;
    private int logic_uScriptAct_SubtractInt_B_12 = (int)0;
    private int logic_uScriptAct_SubtractInt_IntResult_12;
    private float logic_uScriptAct_SubtractInt_FloatResult_12;
    private int logic_uScriptAct_MultiplyInt_v2_A_13 = (int)0;
    private int logic_uScriptAct_MultiplyInt_v2_B_13 = (int)0;
    private int logic_uScriptAct_MultiplyInt_v2_IntResult_13;
    private float logic_uScriptAct_MultiplyInt_v2_FloatResult_13;
    private int logic_uScriptAct_AddInt_v2_A_16 = (int)0;
    /// <summary>
    /// Increment added to basenumber on each update.
    /// </summary>
    private int logic_uScriptAct_AddInt_v2_B_16 = (int)1;
    private int logic_uScriptAct_AddInt_v2_IntResult_16;
    private float logic_uScriptAct_AddInt_v2_FloatResult_16;
    //logic_uScriptAct_Destroy_Target_18 UnityEngine.GameObject[]
    private UnityEngine.GameObject[] logic_uScriptAct_Destroy_Target_18 = new UnityEngine.GameObject[]{};
    private float logic_uScriptAct_Destroy_DelayTime_18 = (float)0;
    /// <summary>
    /// Set true after the destroy node is first called, so Update keeps calling
    /// Relay_WaitOneTick_18 until the node's WaitOneTick returns false.
    /// </summary>
    private bool logic_uScriptAct_Destroy_WaitOneTick_18 = (bool)false;
    private int logic_uScriptCon_CompareInt_A_20 = (int)0;
    /// <summary>
    /// Reset threshold: once basenumber exceeds 2000, Relay_In_21 sets it to Value_21, which is 0.
    /// </summary>
    private int logic_uScriptCon_CompareInt_B_20 = (int)2000;
    private int logic_uScriptAct_SetInt_Value_21 = (int)0;
    private int logic_uScriptAct_SetInt_Target_21;
    private UnityEngine.GameObject logic_uScriptAct_GetTransform_Target_24 = null;
    private UnityEngine.Transform logic_uScriptAct_GetTransform_targetTransform_24;
	#endregion
	
	#region Properties

	#endregion
	
	/// <summary>
	/// One node instance per graph step; relays feed them inputs through the fields above and
	/// branch on the node's own output properties.
	/// </summary>
	uScriptAct_DivideInt logic_uScriptAct_DivideInt_uScriptAct_DivideInt_3 = new uScriptAct_DivideInt( );
	bool logic_uScriptAct_DivideInt_Out_3 = true;
	uScriptCon_CompareInt logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5 = new uScriptCon_CompareInt( );
	bool logic_uScriptCon_CompareInt_GreaterThan_5 = true;
	bool logic_uScriptCon_CompareInt_GreaterThanOrEqualTo_5 = true;
	bool logic_uScriptCon_CompareInt_EqualTo_5 = true;
	bool logic_uScriptCon_CompareInt_NotEqualTo_5 = true;
	bool logic_uScriptCon_CompareInt_LessThanOrEqualTo_5 = true;
	bool logic_uScriptCon_CompareInt_LessThan_5 = true;
	uScriptAct_Log logic_uScriptAct_Log_uScriptAct_Log_6 = new uScriptAct_Log( );
	bool logic_uScriptAct_Log_Out_6 = true;
	uScriptAct_CloneGameObject logic_uScriptAct_CloneGameObject_uScriptAct_CloneGameObject_8 = new uScriptAct_CloneGameObject( );
	bool logic_uScriptAct_CloneGameObject_Immediate_8 = true;
	uScriptAct_SubtractInt logic_uScriptAct_SubtractInt_uScriptAct_SubtractInt_12 = new uScriptAct_SubtractInt( );
	bool logic_uScriptAct_SubtractInt_Out_12 = true;
	uScriptAct_MultiplyInt_v2 logic_uScriptAct_MultiplyInt_v2_uScriptAct_MultiplyInt_v2_13 = new uScriptAct_MultiplyInt_v2( );
	bool logic_uScriptAct_MultiplyInt_v2_Out_13 = true;
	uScriptAct_AddInt_v2 logic_uScriptAct_AddInt_v2_uScriptAct_AddInt_v2_16 = new uScriptAct_AddInt_v2( );
	bool logic_uScriptAct_AddInt_v2_Out_16 = true;
	uScriptAct_Destroy logic_uScriptAct_Destroy_uScriptAct_Destroy_18 = new uScriptAct_Destroy( );
	bool logic_uScriptAct_Destroy_Out_18 = true;
	bool logic_uScriptAct_Destroy_ObjectsDestroyed_18 = true;
	uScriptCon_CompareInt logic_uScriptCon_CompareInt_uScriptCon_CompareInt_20 = new uScriptCon_CompareInt( );
	bool logic_uScriptCon_CompareInt_GreaterThan_20 = true;
	bool logic_uScriptCon_CompareInt_GreaterThanOrEqualTo_20 = true;
	bool logic_uScriptCon_CompareInt_EqualTo_20 = true;
	bool logic_uScriptCon_CompareInt_NotEqualTo_20 = true;
	bool logic_uScriptCon_CompareInt_LessThanOrEqualTo_20 = true;
	bool logic_uScriptCon_CompareInt_LessThan_20 = true;
	uScriptAct_SetInt logic_uScriptAct_SetInt_uScriptAct_SetInt_21 = new uScriptAct_SetInt( );
	bool logic_uScriptAct_SetInt_Out_21 = true;
	uScriptAct_GetTransform logic_uScriptAct_GetTransform_uScriptAct_GetTransform_24 = new uScriptAct_GetTransform( );
	bool logic_uScriptAct_GetTransform_Out_24 = true;

	/// <summary>
	/// False until OnEnable or Start finishes, and again after OnDisable. While it is false, the
	/// hook methods subscribe and refresh the *_previous copies unconditionally.
	/// </summary>
	bool m_RegisteredForEvents = false;

	uScript_GUI thisScriptsOnGuiListener = null;

	/// <summary>
	/// Called from Start, which Unity runs after OnEnable. It subscribes only if owner_Connection_7
	/// is still null or registration has not happened, so a subscription already made in OnEnable
	/// is not duplicated.
	/// </summary>
	void SyncUnityHooks()
	{

		SyncEventListeners();

if ( local_0_UnityEngine_GameObject_previous != local_0_UnityEngine_GameObject || m_RegisteredForEvents == false)
		{
			local_0_UnityEngine_GameObject_previous = (UnityEngine.GameObject)local_0_UnityEngine_GameObject;
		}

if ( targetobj_previous != targetobj || m_RegisteredForEvents == false)
		{
			targetobj_previous = (UnityEngine.GameObject)targetobj;
		}

if ( owner_Connection_7 == null || m_RegisteredForEvents == false)
		{	
			// Resolves the owner from the parent here, so a parent set after OnEnable can still be
			// hooked in Start.
			owner_Connection_7 = (UnityEngine.GameObject)parentGameObject;
			if ( null != owner_Connection_7)
			{

				uScript_Update component_Update_1 = owner_Connection_7.GetComponent<uScript_Update>();
				if (null == component_Update_1)
				{
					// The update component is added if missing, so the per-frame events have a
					// source.
					component_Update_1 = owner_Connection_7.AddComponent<uScript_Update>();
				}
				if ( null != component_Update_1)
				{
					component_Update_1.OnUpdate += new uScript_Update.uScriptEventHandler( Instance_OnUpdate_1 );
					component_Update_1.OnLateUpdate += new uScript_Update.uScriptEventHandler( Instance_OnLateUpdate_1 );
					component_Update_1.OnFixedUpdate += new uScript_Update.uScriptEventHandler( Instance_OnFixedUpdate_1 );
				}
			}
		}

// owner_Connection_25 only needs the parent object; no events are attached to it.
if ( owner_Connection_25 == null || m_RegisteredForEvents == false)
		{	
			owner_Connection_25 = (UnityEngine.GameObject)parentGameObject;
		}

	}

	/// <summary>
	/// Runs from OnEnable and subscribes the three update handlers only when not already
	/// registered. Unlike SyncUnityHooks, it does not fill owner_Connection_7 from the parent, so
	/// it depends on SetParent having run.
	/// </summary>
	void RegisterForUnityHooks()
	{

		SyncEventListeners();

if ( local_0_UnityEngine_GameObject_previous != local_0_UnityEngine_GameObject || m_RegisteredForEvents == false)
		{
			local_0_UnityEngine_GameObject_previous = (UnityEngine.GameObject)local_0_UnityEngine_GameObject;
		}

if ( targetobj_previous != targetobj || m_RegisteredForEvents == false)
		{
			targetobj_previous = (UnityEngine.GameObject)targetobj;
		}

		if (m_RegisteredForEvents == false && null != owner_Connection_7)
		{

			uScript_Update component_Update_1 = owner_Connection_7.GetComponent<uScript_Update>();
			if (null == component_Update_1)
			{
				component_Update_1 = owner_Connection_7.AddComponent<uScript_Update>();
			}
			if ( null != component_Update_1)
			{
				component_Update_1.OnUpdate += new uScript_Update.uScriptEventHandler( Instance_OnUpdate_1 );
				component_Update_1.OnLateUpdate += new uScript_Update.uScriptEventHandler( Instance_OnLateUpdate_1 );
				component_Update_1.OnFixedUpdate += new uScript_Update.uScriptEventHandler( Instance_OnFixedUpdate_1 );
			}
		}

	}
	
	void SyncEventListeners()
	{
	}
	
	/// <summary>
	/// Removes the handlers with new delegate instances. Delegate equality on the same target and
	/// method detaches the handlers added earlier, so a disable/enable cycle does not stack
	/// subscriptions.
	/// </summary>
	void UnregisterEventListeners()
	{

		if ( null != owner_Connection_7 )
		{
			uScript_Update component_Update_1 = owner_Connection_7.GetComponent<uScript_Update>();
			if ( null != component_Update_1 )
			{
				component_Update_1.OnUpdate -= new uScript_Update.uScriptEventHandler( Instance_OnUpdate_1 );
				component_Update_1.OnLateUpdate -= new uScript_Update.uScriptEventHandler( Instance_OnLateUpdate_1 );
				component_Update_1.OnFixedUpdate -= new uScript_Update.uScriptEventHandler( Instance_OnFixedUpdate_1 );
			}
		}
	}


	// Use this for initialization
	public void Awake()
	{
		// Subscribed once for the object's lifetime and removed in OnDestroy, independent of the
		// enable/disable hook cycle.
		logic_uScriptAct_CloneGameObject_uScriptAct_CloneGameObject_8.FinishedCloning += new uScriptAct_CloneGameObject.uScriptEventHandler( uScriptAct_CloneGameObject_FinishedCloning_8 );
	}

	// Use this for initialization
	public void Start()
	{
		SyncUnityHooks();

		m_RegisteredForEvents = true;
	}

	public void OnEnable()
	{
		RegisterForUnityHooks();

		// Marks registration as done, so Start's SyncUnityHooks skips subscribing again.
		m_RegisteredForEvents = true;
	}
	
	public void OnDisable()
	{
		UnregisterEventListeners();

		// Cleared so the next OnEnable subscribes again.
		m_RegisteredForEvents = false;
	}
	

	// Update is called once per frame
	public void Update()
	{
		SyncEventListeners();
		// The clone node is ticked every frame, whether or not a clone was requested.
		logic_uScriptAct_CloneGameObject_uScriptAct_CloneGameObject_8.Update();

		// Continues the pending destroy one step per frame after Relay_In_18 started it.
		if ( logic_uScriptAct_Destroy_WaitOneTick_18 == true )
		{
			Relay_WaitOneTick_18( );
		}

	}
	
	public void OnDestroy()
	{
		logic_uScriptAct_CloneGameObject_uScriptAct_CloneGameObject_8.FinishedCloning -= new uScriptAct_CloneGameObject.uScriptEventHandler( uScriptAct_CloneGameObject_FinishedCloning_8 );
	}

	void Instance_OnUpdate_1( object o, System.EventArgs e )
	{
		Relay_OnUpdate_1( );
	}
	

	void Instance_OnLateUpdate_1( object o, System.EventArgs e )
	{
		Relay_OnLateUpdate_1( );
	}
	

	void Instance_OnFixedUpdate_1( object o, System.EventArgs e )
	{
		Relay_OnFixedUpdate_1( );
	}
	

	/// <summary>
	/// For a clone reported through the FinishedCloning event, stores the clone and its transform
	/// in the same locals Relay_In_8 uses. It then calls Relay_FinishedCloning_8, which starts no
	/// further node.
	/// </summary>
	void uScriptAct_CloneGameObject_FinishedCloning_8(object o, System.EventArgs e)
	{
		local_0_UnityEngine_GameObject = (UnityEngine.GameObject)logic_uScriptAct_CloneGameObject_Clone_8;
if ( local_0_UnityEngine_GameObject_previous != local_0_UnityEngine_GameObject || m_RegisteredForEvents == false)
		{
			local_0_UnityEngine_GameObject_previous = (UnityEngine.GameObject)local_0_UnityEngine_GameObject;
		}
		local_23_UnityEngine_Transform = (UnityEngine.Transform)logic_uScriptAct_CloneGameObject_CloneTransform_8;
		Relay_FinishedCloning_8( );
	}
	
	/// <summary>
	/// Each frame's OnUpdate starts the whole chain by incrementing basenumber.
	/// </summary>
	void Relay_OnUpdate_1()
	{
		Relay_In_16();
	}
	
	void Relay_OnLateUpdate_1()
	{
	}
	
	void Relay_OnFixedUpdate_1()
	{
	}
	
	/// <summary>
	/// Stores the integer quotient of basenumber and ticknumber in local_10; with ticknumber 5 and
	/// basenumber 12 that is 2. Relay_In_13 runs the clone check before Relay_In_20 resets the
	/// count. A count of 2001 is therefore still tested before being reset to 0.
	/// </summary>
	void Relay_In_3()
	{
		logic_uScriptAct_DivideInt_A_3 = local_basenumber_System_Int32;
		logic_uScriptAct_DivideInt_B_3 = ticknumber;
		logic_uScriptAct_DivideInt_uScriptAct_DivideInt_3.In(logic_uScriptAct_DivideInt_A_3, logic_uScriptAct_DivideInt_B_3, out logic_uScriptAct_DivideInt_IntResult_3, out logic_uScriptAct_DivideInt_FloatResult_3);
		local_10_System_Int32 = logic_uScriptAct_DivideInt_IntResult_3;
		if ( logic_uScriptAct_DivideInt_uScriptAct_DivideInt_3.Out == true )
		{
			Relay_In_13();
			Relay_In_20();
		}
	}
	
	/// <summary>
	/// Compares the remainder in local_15 with local_11, which keeps its initial 0 because no code
	/// in this class assigns it. Only EqualTo leads to the transform and clone path.
	/// </summary>
	void Relay_In_5()
	{
		logic_uScriptCon_CompareInt_A_5 = local_15_System_Int32;
		logic_uScriptCon_CompareInt_B_5 = local_11_System_Int32;
		logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5.In(logic_uScriptCon_CompareInt_A_5, logic_uScriptCon_CompareInt_B_5);
		if ( logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5.GreaterThan == true )
		{
			Relay_In_6();
		}
		if ( logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5.GreaterThanOrEqualTo == true )
		{
			Relay_In_6();
		}
		if ( logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5.EqualTo == true )
		{
			Relay_In_24();
		}
		if ( logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5.NotEqualTo == true )
		{
			Relay_In_6();
		}
		if ( logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5.LessThanOrEqualTo == true )
		{
			Relay_In_6();
		}
		if ( logic_uScriptCon_CompareInt_uScriptCon_CompareInt_5.LessThan == true )
		{
			Relay_In_6();
		}
	}
	
	/// <summary>
	/// Calls the log node with an empty prefix, an empty postfix and an empty target array.
	/// </summary>
	void Relay_In_6()
	{
		logic_uScriptAct_Log_uScriptAct_Log_6.In(logic_uScriptAct_Log_Prefix_6, logic_uScriptAct_Log_Target_6, logic_uScriptAct_Log_Postfix_6);
	}
	
	void Relay_FinishedCloning_8()
	{
	}
	
	/// <summary>
	/// Clones targetobj with DoNotRename false and stores the clone and its transform. The clone
	/// goes straight to Relay_In_18 for delayed destruction only when the node reports Immediate.
	/// </summary>
	void Relay_In_8()
	{
if ( targetobj_previous != targetobj || m_RegisteredForEvents == false)
		{
			targetobj_previous = (UnityEngine.GameObject)targetobj;
		}
		logic_uScriptAct_CloneGameObject_Target_8 = targetobj;
		logic_uScriptAct_CloneGameObject_uScriptAct_CloneGameObject_8.In(logic_uScriptAct_CloneGameObject_Target_8, logic_uScriptAct_CloneGameObject_DoNotRename_8, out logic_uScriptAct_CloneGameObject_Clone_8, out logic_uScriptAct_CloneGameObject_CloneTransform_8, out logic_uScriptAct_CloneGameObject_InstanceID_8);
		local_0_UnityEngine_GameObject = (UnityEngine.GameObject)logic_uScriptAct_CloneGameObject_Clone_8;
if ( local_0_UnityEngine_GameObject_previous != local_0_UnityEngine_GameObject || m_RegisteredForEvents == false)
		{
			local_0_UnityEngine_GameObject_previous = (UnityEngine.GameObject)local_0_UnityEngine_GameObject;
		}
		local_23_UnityEngine_Transform = (UnityEngine.Transform)logic_uScriptAct_CloneGameObject_CloneTransform_8;
		if ( logic_uScriptAct_CloneGameObject_uScriptAct_CloneGameObject_8.Immediate == true )
		{
			Relay_In_18();
		}
	}
	
	/// <summary>
	/// Subtracts ticknumber times the quotient from basenumber to get the remainder in local_15.
	/// Continuing the example, 12 - 10 = 2 gives no clone, while basenumber 15 gives 15 - 15 = 0
	/// and a clone.
	/// </summary>
	void Relay_In_12()
	{
		logic_uScriptAct_SubtractInt_A_12 = local_basenumber_System_Int32;
		logic_uScriptAct_SubtractInt_B_12 = local_14_System_Int32;
		logic_uScriptAct_SubtractInt_uScriptAct_SubtractInt_12.In(logic_uScriptAct_SubtractInt_A_12, logic_uScriptAct_SubtractInt_B_12, out logic_uScriptAct_SubtractInt_IntResult_12, out logic_uScriptAct_SubtractInt_FloatResult_12);
		local_15_System_Int32 = logic_uScriptAct_SubtractInt_IntResult_12;
		if ( logic_uScriptAct_SubtractInt_uScriptAct_SubtractInt_12.Out == true )
		{
			Relay_In_5();
		}
	}
	
	/// <summary>
	/// Multiplies ticknumber by the quotient into local_14; with 5 and a quotient of 2 that is 10.
	/// </summary>
	void Relay_In_13()
	{
		logic_uScriptAct_MultiplyInt_v2_A_13 = ticknumber;
		logic_uScriptAct_MultiplyInt_v2_B_13 = local_10_System_Int32;
		logic_uScriptAct_MultiplyInt_v2_uScriptAct_MultiplyInt_v2_13.In(logic_uScriptAct_MultiplyInt_v2_A_13, logic_uScriptAct_MultiplyInt_v2_B_13, out logic_uScriptAct_MultiplyInt_v2_IntResult_13, out logic_uScriptAct_MultiplyInt_v2_FloatResult_13);
		local_14_System_Int32 = logic_uScriptAct_MultiplyInt_v2_IntResult_13;
		if ( logic_uScriptAct_MultiplyInt_v2_uScriptAct_MultiplyInt_v2_13.Out == true )
		{
			Relay_In_12();
		}
	}
	
	/// <summary>
	/// Adds 1 to basenumber and writes it back, so the count grows by one per update before the
	/// arithmetic reads it.
	/// </summary>
	void Relay_In_16()
	{
		logic_uScriptAct_AddInt_v2_A_16 = local_basenumber_System_Int32;
		logic_uScriptAct_AddInt_v2_uScriptAct_AddInt_v2_16.In(logic_uScriptAct_AddInt_v2_A_16, logic_uScriptAct_AddInt_v2_B_16, out logic_uScriptAct_AddInt_v2_IntResult_16, out logic_uScriptAct_AddInt_v2_FloatResult_16);
		local_basenumber_System_Int32 = logic_uScriptAct_AddInt_v2_IntResult_16;
		if ( logic_uScriptAct_AddInt_v2_uScriptAct_AddInt_v2_16.Out == true )
		{
			Relay_In_3();
		}
	}
	
	/// <summary>
	/// Uses the target array as a single slot. index3 starts at 0, and the array grows to length 1
	/// on first use and is overwritten afterwards, so only the latest clone is passed. Setting
	/// WaitOneTick true makes Update call Relay_WaitOneTick_18 on the following frames.
	/// </summary>
	void Relay_In_18()
	{

int index3 = 0;
if ( local_0_UnityEngine_GameObject_previous != local_0_UnityEngine_GameObject || m_RegisteredForEvents == false)
		{
			local_0_UnityEngine_GameObject_previous = (UnityEngine.GameObject)local_0_UnityEngine_GameObject;
		}
		if ( logic_uScriptAct_Destroy_Target_18.Length <= index3 ) { System.Array.Resize(ref logic_uScriptAct_Destroy_Target_18, index3 + 1); }
		logic_uScriptAct_Destroy_Target_18[index3++] = (UnityEngine.GameObject)local_0_UnityEngine_GameObject;
		logic_uScriptAct_Destroy_DelayTime_18 = delettime;
		logic_uScriptAct_Destroy_uScriptAct_Destroy_18.In(logic_uScriptAct_Destroy_Target_18, logic_uScriptAct_Destroy_DelayTime_18);
		logic_uScriptAct_Destroy_WaitOneTick_18 = true;
	}

	/// <summary>
	/// Refreshes the same slot and delay, then sets the flag to the node's WaitOneTick result. The
	/// per-frame calls stop once it returns false.
	/// </summary>
	void Relay_WaitOneTick_18()
	{

int index3 = 0;
if ( local_0_UnityEngine_GameObject_previous != local_0_UnityEngine_GameObject || m_RegisteredForEvents == false)
		{
			local_0_UnityEngine_GameObject_previous = (UnityEngine.GameObject)local_0_UnityEngine_GameObject;
		}
		if ( logic_uScriptAct_Destroy_Target_18.Length <= index3 ) { System.Array.Resize(ref logic_uScriptAct_Destroy_Target_18, index3 + 1); }
		logic_uScriptAct_Destroy_Target_18[index3++] = (UnityEngine.GameObject)local_0_UnityEngine_GameObject;
		logic_uScriptAct_Destroy_DelayTime_18 = delettime;
		logic_uScriptAct_Destroy_WaitOneTick_18 = logic_uScriptAct_Destroy_uScriptAct_Destroy_18.WaitOneTick();
	}

	/// <summary>
	/// Reset check against 2000, run after this frame's clone chain. Only GreaterThan is wired, so
	/// basenumber 2000 is kept and 2001 is reset.
	/// </summary>
	void Relay_In_20()
	{
		logic_uScriptCon_CompareInt_A_20 = local_basenumber_System_Int32;
		logic_uScriptCon_CompareInt_uScriptCon_CompareInt_20.In(logic_uScriptCon_CompareInt_A_20, logic_uScriptCon_CompareInt_B_20);
		if ( logic_uScriptCon_CompareInt_uScriptCon_CompareInt_20.GreaterThan == true )
		{
			Relay_In_21();
		}
	}
	
	/// <summary>
	/// Writes Value_21, which is 0, back into basenumber, so the next update counts from 1.
	/// </summary>
	void Relay_In_21()
	{
		logic_uScriptAct_SetInt_uScriptAct_SetInt_21.In(logic_uScriptAct_SetInt_Value_21, out logic_uScriptAct_SetInt_Target_21);
		local_basenumber_System_Int32 = logic_uScriptAct_SetInt_Target_21;
	}
	
	/// <summary>
	/// Reads the owner's transform into local_23 and, on Out, continues to cloning, where
	/// Relay_In_8 replaces local_23 with the clone's transform.
	/// </summary>
	void Relay_In_24()
	{
		logic_uScriptAct_GetTransform_Target_24 = owner_Connection_25;
		logic_uScriptAct_GetTransform_uScriptAct_GetTransform_24.In(logic_uScriptAct_GetTransform_Target_24, out logic_uScriptAct_GetTransform_targetTransform_24);
		local_23_UnityEngine_Transform = logic_uScriptAct_GetTransform_targetTransform_24;
		if ( logic_uScriptAct_GetTransform_uScriptAct_GetTransform_24.Out == true )
		{
			Relay_In_8();
		}
	}
	

}
