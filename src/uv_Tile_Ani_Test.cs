/*
 * Each update tick, divides the main texture scale of a material by x_tiling and y_tiling and
 * writes the result back. In Start, if targetmat is empty or the handlers are not yet registered,
 * targetmat is replaced by the top-level object at the path "/_uScript". Handlers on a
 * uScript_Update component of the owner set by SetParent are subscribed in Start or OnEnable and
 * removed in OnDisable. On each OnUpdate the chain reads the scale into x and y, divides x and
 * then y, and rebuilds and stores the vector, passing values through two shared fields and
 * advancing only while each node's Out flag is true.
 */
using System;
using UnityEngine;
using Events = UnityEngine.Events;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;


	[Serializable]
	[FriendlyName("Untitled", "")]
    [NodePath("Graphs")] 
	public class uv_Tile_Ani_Test : uScriptLogic
	{
		private UnityEngine.GameObject parentGameObject = null;
		private uScript_GUI thisScriptsOnGuiListener = null;
		/// <summary>
		/// Prevents double subscription: set after Start or OnEnable, and cleared by OnDisable so
		/// the next OnEnable subscribes again.
		/// </summary>
		private bool m_RegisteredForEvents = false;
	
		/// <summary>
		/// Per-pass working values: set by the read step, overwritten by the divide steps, and read
		/// by the set step.
		/// </summary>
		System.Single local_x_tile_System_Single;
		System.Single local_y_tile_System_Single;
		/// <summary>
		/// Object whose Renderer material is scaled; SyncUnityHooks may replace a value assigned
		/// beforehand with the "/_uScript" lookup.
		/// </summary>
		public UnityEngine.GameObject targetmat;
		private UnityEngine.GameObject targetmat_previous;
		/// <summary>
		/// The divisors compound across updates because each pass divides the scale the last pass
		/// wrote: with x scale 3 and x_tiling 3, x goes to 1, then 1/3, then 1/9.
		/// </summary>
		public System.Single x_tiling;
		public System.Single y_tiling;
	
		/// <summary>
		/// Owner of the uScript_Update component whose events drive the chain; set from the parent
		/// in SetParent and in SyncUnityHooks.
		/// </summary>
		private UnityEngine.GameObject owner_Connection_19 = null;
	
		private System.Single logic_uScriptAct_DivideFloat_A_1;
		private System.Single logic_uScriptAct_DivideFloat_B_1;
		private System.Single logic_uScriptAct_DivideFloat_FloatResult_1;
		private System.Int32 logic_uScriptAct_DivideFloat_IntResult_1;
		private System.Single logic_uScriptAct_SetComponentsVector2_X_9;
		private System.Single logic_uScriptAct_SetComponentsVector2_Y_9;
		private UnityEngine.Vector2 logic_uScriptAct_SetComponentsVector2_OutputVector2_9;
		private System.Single logic_uScriptAct_DivideFloat_A_10;
		private System.Single logic_uScriptAct_DivideFloat_B_10;
		private System.Single logic_uScriptAct_DivideFloat_FloatResult_10;
		private System.Int32 logic_uScriptAct_DivideFloat_IntResult_10;
		private System.Single logic_uScriptAct_GetComponentsVector2_X_18;
		private System.Single logic_uScriptAct_GetComponentsVector2_Y_18;
		bool logic_uScriptAct_DivideFloat_Out_1 = true;
		/// <summary>
		/// Node instances persist and are reused on every pass; SetParent gives each the same
		/// parent.
		/// </summary>
		uScriptAct_DivideFloat logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_1 = new uScriptAct_DivideFloat( );
		bool logic_uScriptAct_SetComponentsVector2_Out_9 = true;
		uScriptAct_SetComponentsVector2 logic_uScriptAct_SetComponentsVector2_uScriptAct_SetComponentsVector2_9 = new uScriptAct_SetComponentsVector2( );
		bool logic_uScriptAct_DivideFloat_Out_10 = true;
		uScriptAct_DivideFloat logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_10 = new uScriptAct_DivideFloat( );
		bool logic_uScriptAct_GetComponentsVector2_Out_18 = true;
		uScriptAct_GetComponentsVector2 logic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_18 = new uScriptAct_GetComponentsVector2( );
		UnityEngine.Vector2 logic_uScriptAct_GetComponentsVector2_InputVector2_18 = default(UnityEngine.Vector2);
		// Get Property[Detox ScriptEditor] UnityEngine.Material.mainTextureScale 
		private UnityEngine.Vector2 property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_6 = default(UnityEngine.Vector2);
		// Get Property[Detox ScriptEditor] UnityEngine.Material.mainTextureScale
		private UnityEngine.Vector2 property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_6_Get_Refresh( )
		{
			UnityEngine.Material instance = null;
			// With no object or no Renderer on it, reads yield (0, 0) and writes are
			// skipped.
			if ( null != (System.Object)targetmat )
			{
				UnityEngine.Renderer renderer = targetmat.GetComponent<UnityEngine.Renderer>();
				// Unlike the object checks, this comparison uses Unity's overloaded equality, so a
				// destroyed Renderer counts as null. Renderer.material returns a per-renderer
				// instance, so only this object's material changes.
				if ( null != renderer ) instance = renderer.material;
			}
			
			if ( null != (System.Object)instance )
			{
				return instance.mainTextureScale;
			}
			return default(UnityEngine.Vector2);
		}
		
		// Set Property[Detox ScriptEditor] UnityEngine.Material.mainTextureScale
		private void property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_6_Set_Refresh( )
		{
			// Applies the staged scale through the same lookup; when the object or its Renderer is
			// missing, the value is dropped without an error.
			UnityEngine.Material instance = null;
			if ( null != (System.Object)targetmat )
			{
				UnityEngine.Renderer renderer = targetmat.GetComponent<UnityEngine.Renderer>();
				if ( null != renderer ) instance = renderer.material;
			}
			
			if ( null != (System.Object)instance )
			{
				instance.mainTextureScale = property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_6;
			}
		}
	
		/// <summary>
		/// Called from Start. Unlike RegisterForUnityHooks, it also re-resolves targetmat before
		/// subscribing to the owner's events.
		/// </summary>
		private void SyncUnityHooks()
		{
			SyncEventListeners();
	
			if ( null == (System.Object)targetmat ||
				false == m_RegisteredForEvents )
			{
				// This runs whenever the flag is false, so even an assigned targetmat is replaced.
				// GameObject.Find with a leading slash matches only top-level objects and returns
				// null when no active match exists, which makes the later reads return (0, 0).
				targetmat = (UnityEngine.GameObject)UnityEngine.GameObject.Find("/_uScript");
			}
	
			if ( (System.Object)targetmat_previous != (System.Object)targetmat ||
				false == m_RegisteredForEvents )
			{
				targetmat_previous = targetmat;
			}
	
			// When OnEnable has already registered and the owner is set, this block is skipped, so
			// handlers are not added twice.
			if ( null == (System.Object)owner_Connection_19 ||
				m_RegisteredForEvents == false)
			{
				owner_Connection_19 = parentGameObject;
				
				if (null != (System.Object)owner_Connection_19 )
				{
					uScript_Update component = (uScript_Update)owner_Connection_19.GetComponent<uScript_Update>();
					if (null == (System.Object)component)
					{
						// Adds the component when missing so the owner always has update events to
						// subscribe to.
						component = (uScript_Update)owner_Connection_19.AddComponent<uScript_Update>();
					}
	
						if (null != (System.Object)component)
						{
							component.OnUpdate += new uScript_Update.uScriptEventHandler(Instance_OnUpdate_5);
							component.OnLateUpdate += new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_5);
							component.OnFixedUpdate += new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_5);
						}
				}
			}
		}
	
		/// <summary>
		/// Called from OnEnable; it subscribes only when not yet registered and an owner already
		/// exists, and it does not repeat the "/_uScript" lookup.
		/// </summary>
		private void RegisterForUnityHooks()
		{
			SyncEventListeners();
	
			if ( (System.Object)targetmat_previous != (System.Object)targetmat ||
				false == m_RegisteredForEvents )
			{
				targetmat_previous = targetmat;
			}
	
			if ( false == m_RegisteredForEvents &&
				null != (System.Object)owner_Connection_19)
			{
					uScript_Update component = (uScript_Update)owner_Connection_19.GetComponent<uScript_Update>();
					if (null == (System.Object)component)
					{
						component = (uScript_Update)owner_Connection_19.AddComponent<uScript_Update>();
					}
					
						if (null != (System.Object)component)
						{
							component.OnUpdate += new uScript_Update.uScriptEventHandler(Instance_OnUpdate_5);
							component.OnLateUpdate += new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_5);
							component.OnFixedUpdate += new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_5);
						}
			}
		}
	
	
	    private void SyncEventListeners()
		{}
		
		/// <summary>
		/// Detaches handlers by building equal delegates; C# delegate equality compares target and
		/// method, so each -= removes one earlier +=.
		/// </summary>
		private void UnregisterEventListeners()
		{
				if ( null != (System.Object)owner_Connection_19 )
				{
					uScript_Update component = (uScript_Update)owner_Connection_19.GetComponent<uScript_Update>();
					if ( null != (System.Object)component )
					{
						component.OnUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnUpdate_5);
						component.OnLateUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_5);
						component.OnFixedUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_5);
					}
				}
		}
	
	  	/// <summary>
	  	/// Stores the parent, forwards it to every node and sets the event owner; it needs to run
	  	/// before OnEnable for that call to subscribe.
	  	/// </summary>
	  	public override void SetParent(UnityEngine.GameObject g)
		{
			parentGameObject = g;
	    
			logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_1.SetParent(g);
			logic_uScriptAct_SetComponentsVector2_uScriptAct_SetComponentsVector2_9.SetParent(g);
			logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_10.SetParent(g);
			logic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_18.SetParent(g);
	
			owner_Connection_19 = parentGameObject;
		}
	
		public void Awake()
		{
		}
	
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
		/// After this, the chain stops until OnEnable subscribes again.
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
		/// The event arguments are ignored; only the fact that an update happened matters.
		/// </summary>
		void Instance_OnUpdate_5(object o, System.EventArgs e)
		{
			Relay_OnUpdate_5();
		}
		
		void Instance_OnLateUpdate_5(object o, System.EventArgs e)
		{
			Relay_OnLateUpdate_5();
		}
		
		void Instance_OnFixedUpdate_5(object o, System.EventArgs e)
		{
			Relay_OnFixedUpdate_5();
		}
		
		void Relay_In_1()
		{
				/// Divide the value of these two NUMBERS. A / B = Equals
				/// 
				/// <param name="A" >
				/// First Number. float/int
				/// </param>
				/// <param name="B" >
				/// Second Number float/int
				/// </param>
				logic_uScriptAct_DivideFloat_A_1 = (System.Single)local_y_tile_System_Single;
				// Third step of the chain: y_tiling is read on every pass, so runtime changes
				// apply on the next update.
				logic_uScriptAct_DivideFloat_B_1 = (System.Single)y_tiling;
				logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_1.In(logic_uScriptAct_DivideFloat_A_1, logic_uScriptAct_DivideFloat_B_1, out logic_uScriptAct_DivideFloat_FloatResult_1, out logic_uScriptAct_DivideFloat_IntResult_1);
				// Overwrites the working y so the set step uses the divided value.
				local_y_tile_System_Single = (System.Single)logic_uScriptAct_DivideFloat_FloatResult_1;
				// Only when the node reports Out does the pass reach the write step; otherwise the
				// material keeps its old scale.
				bool isOutLogic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_1 = logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_1.Out;
				if (isOutLogic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_1)
				{
					Relay_In_9();
				}
		}
	
		void Relay_OnUpdate_5()
		{
			// Each update pass begins at the read step, Relay_In_18.
			Relay_In_18();
		}
	
		void Relay_OnLateUpdate_5()
		{
		}
	
		void Relay_OnFixedUpdate_5()
		{
		}
	
		void Relay_In_9()
		{
				/// Set Vector2 XY Values
				/// 
				/// <param name="X" >
				/// Add the X value for the vector to be created.
				/// </param>
				/// <param name="Y" >
				/// Add the Y value for the vector to be created.
				/// </param>
				logic_uScriptAct_SetComponentsVector2_X_9 = (System.Single)local_x_tile_System_Single;
				// Both working fields hold divided values by this point, because this step is
				// reached only through Relay_In_10 and then Relay_In_1.
				logic_uScriptAct_SetComponentsVector2_Y_9 = (System.Single)local_y_tile_System_Single;
				logic_uScriptAct_SetComponentsVector2_uScriptAct_SetComponentsVector2_9.In(logic_uScriptAct_SetComponentsVector2_X_9, logic_uScriptAct_SetComponentsVector2_Y_9, out logic_uScriptAct_SetComponentsVector2_OutputVector2_9);
				// The vector is staged in the property field because the Set_Refresh call reads it
				// from there.
				property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_6 = (UnityEngine.Vector2)logic_uScriptAct_SetComponentsVector2_OutputVector2_9;
				property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_6_Set_Refresh();
		}
	
		void Relay_In_10()
		{
				/// Divide the value of these two NUMBERS. A / B = Equals
				/// 
				/// <param name="A" >
				/// First Number. float/int
				/// </param>
				/// <param name="B" >
				/// Second Number float/int
				/// </param>
				logic_uScriptAct_DivideFloat_A_10 = (System.Single)local_x_tile_System_Single;
				// Second step: x_tiling is read on every pass.
				logic_uScriptAct_DivideFloat_B_10 = (System.Single)x_tiling;
				logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_10.In(logic_uScriptAct_DivideFloat_A_10, logic_uScriptAct_DivideFloat_B_10, out logic_uScriptAct_DivideFloat_FloatResult_10, out logic_uScriptAct_DivideFloat_IntResult_10);
				// With scale (6, 3), x_tiling 3 and y_tiling 0.5, this step makes x 2, Relay_In_1
				// then makes y 6, and (2, 6) is written.
				local_x_tile_System_Single = (System.Single)logic_uScriptAct_DivideFloat_FloatResult_10;
				bool isOutLogic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_10 = logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_10.Out;
				if (isOutLogic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_10)
				{
					// The chain continues to the y divide only when this node reports Out.
					Relay_In_1();
				}
		}
	
		void Relay_In_18()
		{
				/// Get Vector2 XY Values
				/// 
				/// <param name="Vector2" >
				/// Input value passed into the node. This node gets its component X and Y values. Expected: float.
				/// </param>
				/// <param name="X" >
				/// Outputs the X component value of the input vector. Store: Both
				/// </param>
				/// <param name="Y" >
				/// Outputs the Y component value of the input vector. Store: Both
				/// </param>
				logic_uScriptAct_GetComponentsVector2_InputVector2_18 = property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_6_Get_Refresh();
				// Splits the freshly read scale into X and Y, which are copied into the shared
				// working fields next.
				logic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_18.In(logic_uScriptAct_GetComponentsVector2_InputVector2_18, out logic_uScriptAct_GetComponentsVector2_X_18, out logic_uScriptAct_GetComponentsVector2_Y_18);
				local_x_tile_System_Single = (System.Single)logic_uScriptAct_GetComponentsVector2_X_18;
				local_y_tile_System_Single = (System.Single)logic_uScriptAct_GetComponentsVector2_Y_18;
				// A false Out ends the pass here, so neither divide nor the write runs.
				bool isOutLogic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_18 = logic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_18.Out;
				if (isOutLogic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_18)
				{
					Relay_In_10();
				}
		}
	}
