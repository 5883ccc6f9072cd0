/*
 * Each update tick, divides the main texture scale of a target object's material by two configured
 * factors and writes the result back. Once SetParent supplies an owner object, Start or OnEnable
 * subscribes to the OnUpdate event of a uScript_Update component on that owner, adding the
 * component if absent, and OnDisable unsubscribes. Each OnUpdate runs a fixed chain of nodes: read
 * the scale and split it into x and y, divide x by x_tiling, divide y by y_tiling, then rebuild
 * the vector and store it. The x and y values travel between those steps in two shared fields, and
 * each step hands on only when its node's Out flag is true.
 */
using System;
using UnityEngine;
using Events = UnityEngine.Events;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;


	[Serializable]
	[FriendlyName("Untitled", "")]
    [NodePath("Graphs")] 
	public class uv_Tile_Ani : uScriptLogic
	{
		private UnityEngine.GameObject parentGameObject = null;
		private uScript_GUI thisScriptsOnGuiListener = null;
		/// <summary>
		/// Guards against subscribing the same handlers twice: set true after Start or OnEnable
		/// runs, and cleared by OnDisable so the next OnEnable subscribes again.
		/// </summary>
		private bool m_RegisteredForEvents = false;
	
		/// <summary>
		/// Working x and y for one update pass: filled from the current scale, overwritten in place
		/// by the divide steps, then read back to build the new scale.
		/// </summary>
		System.Single local_x_tile_System_Single;
		System.Single local_y_tile_System_Single;
		/// <summary>
		/// Object whose Renderer material is scaled; if it is null or has no Renderer, reads give
		/// (0, 0) and the write is skipped.
		/// </summary>
		public UnityEngine.GameObject target;
		private UnityEngine.GameObject target_previous;
		/// <summary>
		/// Divisors are applied every update to the current scale, not to a fixed base, so the
		/// effect compounds: with x_tiling 2 and a starting x scale of 1, x becomes 0.5, then 0.25,
		/// then 0.125 on successive updates.
		/// </summary>
		public System.Single x_tiling;
		public System.Single y_tiling;
	
		/// <summary>
		/// Object carrying the uScript_Update component whose events drive the graph; copied from
		/// the parent in SetParent and again in SyncUnityHooks.
		/// </summary>
		private UnityEngine.GameObject owner_Connection_3 = null;
	
		private System.Single logic_uScriptAct_GetComponentsVector2_X_5;
		private System.Single logic_uScriptAct_GetComponentsVector2_Y_5;
		private System.Single logic_uScriptAct_SetComponentsVector2_X_11;
		private System.Single logic_uScriptAct_SetComponentsVector2_Y_11;
		private UnityEngine.Vector2 logic_uScriptAct_SetComponentsVector2_OutputVector2_11;
		private System.Single logic_uScriptAct_DivideFloat_A_12;
		private System.Single logic_uScriptAct_DivideFloat_B_12;
		private System.Single logic_uScriptAct_DivideFloat_FloatResult_12;
		private System.Int32 logic_uScriptAct_DivideFloat_IntResult_12;
		private System.Single logic_uScriptAct_DivideFloat_A_14;
		private System.Single logic_uScriptAct_DivideFloat_B_14;
		private System.Single logic_uScriptAct_DivideFloat_FloatResult_14;
		private System.Int32 logic_uScriptAct_DivideFloat_IntResult_14;
		bool logic_uScriptAct_GetComponentsVector2_Out_5 = true;
		bool logic_uScriptAct_SetComponentsVector2_Out_11 = true;
		/// <summary>
		/// Node instances live as long as this object and are reused on every update; SetParent
		/// hands each the same parent.
		/// </summary>
		uScriptAct_GetComponentsVector2 logic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_5 = new uScriptAct_GetComponentsVector2( );
		UnityEngine.Vector2 logic_uScriptAct_GetComponentsVector2_InputVector2_5 = default(UnityEngine.Vector2);
		uScriptAct_SetComponentsVector2 logic_uScriptAct_SetComponentsVector2_uScriptAct_SetComponentsVector2_11 = new uScriptAct_SetComponentsVector2( );
		bool logic_uScriptAct_DivideFloat_Out_12 = true;
		uScriptAct_DivideFloat logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_12 = new uScriptAct_DivideFloat( );
		bool logic_uScriptAct_DivideFloat_Out_14 = true;
		uScriptAct_DivideFloat logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_14 = new uScriptAct_DivideFloat( );
		// Get Property[Detox ScriptEditor] UnityEngine.Material.mainTextureScale 
		private UnityEngine.Vector2 property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_2 = default(UnityEngine.Vector2);
		// Get Property[Detox ScriptEditor] UnityEngine.Material.mainTextureScale
		private UnityEngine.Vector2 property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_2_Get_Refresh( )
		{
			// With no target, or no Renderer on it, the getter returns a zero vector, so
			// the divide steps then start from (0, 0).
			UnityEngine.Material instance = null;
			// Casting to System.Object makes this a plain reference test that bypasses Unity's
			// overloaded equality, so a destroyed target that is still referenced passes it.
			if ( null != (System.Object)target )
			{
				// The Renderer is looked up with GetComponent each call, so the lookup runs every
				// frame rather than being cached.
				UnityEngine.Renderer renderer = target.GetComponent<UnityEngine.Renderer>();
				// Renderer.material gives this renderer its own material instance rather than the
				// shared one, so the scale change affects only this object.
				if ( null != (System.Object)renderer ) instance = renderer.material;
			}
			
			if ( null != (System.Object)instance )
			{
				return instance.mainTextureScale;
			}
			return default(UnityEngine.Vector2);
		}
		
		// Set Property[Detox ScriptEditor] UnityEngine.Material.mainTextureScale
		private void property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_2_Set_Refresh( )
		{
			// Writes the staged scale field back through the same Renderer lookup; if the target
			// or its Renderer is missing, the computed value is dropped without any error.
			UnityEngine.Material instance = null;
			if ( null != (System.Object)target )
			{
				UnityEngine.Renderer renderer = target.GetComponent<UnityEngine.Renderer>();
				if ( null != (System.Object)renderer ) instance = renderer.material;
			}
			
			if ( null != (System.Object)instance )
			{
				// The staged field must be filled before this call; Relay_In_11 does that just
				// before calling it.
				instance.mainTextureScale = property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_2;
			}
		}
	
		/// <summary>
		/// Called from Start. When the owner is unset or the handlers are not yet registered, it
		/// takes the owner from parentGameObject and subscribes to that owner's uScript_Update
		/// events. Start sets the flag only after this returns, so when OnEnable has already
		/// registered, the flag check is what prevents a second subscription.
		/// </summary>
		private void SyncUnityHooks()
		{
			SyncEventListeners();
	
			if ( (System.Object)target_previous != (System.Object)target ||
				false == m_RegisteredForEvents )
			{
				target_previous = target;
			}
	
			if ( null == (System.Object)owner_Connection_3 ||
				m_RegisteredForEvents == false)
			{
				owner_Connection_3 = parentGameObject;
				
				if (null != (System.Object)owner_Connection_3 )
				{
					uScript_Update component = (uScript_Update)owner_Connection_3.GetComponent<uScript_Update>();
					if (null == (System.Object)component)
					{
						// Adding the component ensures the update events exist even when the owner
						// was set up without a uScript_Update.
						component = (uScript_Update)owner_Connection_3.AddComponent<uScript_Update>();
					}
	
						if (null != (System.Object)component)
						{
							// Each subscription fires the matching Instance_ handler, but only the
							// OnUpdate path reaches the scaling chain, because the late and fixed
							// relays are empty.
							component.OnUpdate += new uScript_Update.uScriptEventHandler(Instance_OnUpdate_0);
							component.OnLateUpdate += new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_0);
							component.OnFixedUpdate += new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_0);
						}
				}
			}
		}
	
		/// <summary>
		/// Called from OnEnable. It subscribes only when not yet registered and an owner is already
		/// known. Without a prior SetParent nothing is subscribed here, but OnEnable still sets the
		/// flag, and Start's SyncUnityHooks then subscribes because the owner is still null.
		/// </summary>
		private void RegisterForUnityHooks()
		{
			SyncEventListeners();
	
			if ( (System.Object)target_previous != (System.Object)target ||
				false == m_RegisteredForEvents )
			{
				target_previous = target;
			}
	
			if ( false == m_RegisteredForEvents &&
				null != (System.Object)owner_Connection_3)
			{
					uScript_Update component = (uScript_Update)owner_Connection_3.GetComponent<uScript_Update>();
					if (null == (System.Object)component)
					{
						component = (uScript_Update)owner_Connection_3.AddComponent<uScript_Update>();
					}
					
						if (null != (System.Object)component)
						{
							component.OnUpdate += new uScript_Update.uScriptEventHandler(Instance_OnUpdate_0);
							component.OnLateUpdate += new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_0);
							component.OnFixedUpdate += new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_0);
						}
			}
		}
	
	
	    private void SyncEventListeners()
		{}
		
		/// <summary>
		/// Removing a newly built delegate works because C# delegate equality compares target and
		/// method, so each -= detaches one earlier matching +=.
		/// </summary>
		private void UnregisterEventListeners()
		{
				if ( null != (System.Object)owner_Connection_3 )
				{
					uScript_Update component = (uScript_Update)owner_Connection_3.GetComponent<uScript_Update>();
					if ( null != (System.Object)component )
					{
						component.OnUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnUpdate_0);
						component.OnLateUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnLateUpdate_0);
						component.OnFixedUpdate -= new uScript_Update.uScriptEventHandler(Instance_OnFixedUpdate_0);
					}
				}
		}
	
	  	/// <summary>
	  	/// Records the owner object, passes it to every node and sets the event owner; it must run
	  	/// before OnEnable for that call to subscribe.
	  	/// </summary>
	  	public override void SetParent(UnityEngine.GameObject g)
		{
			parentGameObject = g;
	
			logic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_5.SetParent(g);
			logic_uScriptAct_SetComponentsVector2_uScriptAct_SetComponentsVector2_11.SetParent(g);
			logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_12.SetParent(g);
			logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_14.SetParent(g);
	
			owner_Connection_3 = parentGameObject;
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
		/// Clearing the flag lets the next OnEnable subscribe again after this unsubscribes.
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
		/// Sender and event arguments are ignored; control moves straight to the relay.
		/// </summary>
		void Instance_OnUpdate_0(object o, System.EventArgs e)
		{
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
		void Relay_OnUpdate_0()
		{
			// Each update pass starts the chain at the read step.
			Relay_In_5();
		}
	
		void Relay_OnLateUpdate_0()
		{
		}
	
		void Relay_OnFixedUpdate_0()
		{
		}
	
		void Relay_In_5()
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
				logic_uScriptAct_GetComponentsVector2_InputVector2_5 = property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_2_Get_Refresh();
				// The node splits the read scale into X and Y outputs, which are then copied into
				// the shared working fields for the divide steps.
				logic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_5.In(logic_uScriptAct_GetComponentsVector2_InputVector2_5, out logic_uScriptAct_GetComponentsVector2_X_5, out logic_uScriptAct_GetComponentsVector2_Y_5);
				local_x_tile_System_Single = (System.Single)logic_uScriptAct_GetComponentsVector2_X_5;
				local_y_tile_System_Single = (System.Single)logic_uScriptAct_GetComponentsVector2_Y_5;
				// Moves on to the x divide only if the node reports Out; otherwise the pass ends
				// and the scale is not written.
				bool isOutLogic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_5 = logic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_5.Out;
				if (isOutLogic_uScriptAct_GetComponentsVector2_uScriptAct_GetComponentsVector2_5)
				{
					Relay_In_12();
				}
		}
	
		void Relay_In_11()
		{
				/// Set Vector2 XY Values
				/// 
				/// <param name="X" >
				/// Add the X value for the vector to be created.
				/// </param>
				/// <param name="Y" >
				/// Add the Y value for the vector to be created.
				/// </param>
				logic_uScriptAct_SetComponentsVector2_X_11 = (System.Single)local_x_tile_System_Single;
				logic_uScriptAct_SetComponentsVector2_Y_11 = (System.Single)local_y_tile_System_Single;
				logic_uScriptAct_SetComponentsVector2_uScriptAct_SetComponentsVector2_11.In(logic_uScriptAct_SetComponentsVector2_X_11, logic_uScriptAct_SetComponentsVector2_Y_11, out logic_uScriptAct_SetComponentsVector2_OutputVector2_11);
				// The rebuilt vector is staged in the property field before Set_Refresh runs,
				// because that method reads the value from there.
				property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_2 = (UnityEngine.Vector2)logic_uScriptAct_SetComponentsVector2_OutputVector2_11;
				property_mainTextureScale_Detox_ScriptEditor_Parameter_mainTextureScale_2_Set_Refresh();
		}
	
		void Relay_In_12()
		{
				/// Divide the value of these two NUMBERS. A / B = Equals
				/// 
				/// <param name="A" >
				/// First Number. float/int
				/// </param>
				/// <param name="B" >
				/// Second Number float/int
				/// </param>
				logic_uScriptAct_DivideFloat_A_12 = (System.Single)local_x_tile_System_Single;
				// x_tiling is read on every pass, so a change made at runtime takes effect on the
				// next update.
				logic_uScriptAct_DivideFloat_B_12 = (System.Single)x_tiling;
				logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_12.In(logic_uScriptAct_DivideFloat_A_12, logic_uScriptAct_DivideFloat_B_12, out logic_uScriptAct_DivideFloat_FloatResult_12, out logic_uScriptAct_DivideFloat_IntResult_12);
				// The quotient replaces local_x_tile, so later steps see the divided value.
				local_x_tile_System_Single = (System.Single)logic_uScriptAct_DivideFloat_FloatResult_12;
				bool isOutLogic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_12 = logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_12.Out;
				if (isOutLogic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_12)
				{
					Relay_In_14();
				}
		}
	
		void Relay_In_14()
		{
				/// Divide the value of these two NUMBERS. A / B = Equals
				/// 
				/// <param name="A" >
				/// First Number. float/int
				/// </param>
				/// <param name="B" >
				/// Second Number float/int
				/// </param>
				logic_uScriptAct_DivideFloat_A_14 = (System.Single)local_y_tile_System_Single;
				// y_tiling is likewise read fresh on each pass.
				logic_uScriptAct_DivideFloat_B_14 = (System.Single)y_tiling;
				logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_14.In(logic_uScriptAct_DivideFloat_A_14, logic_uScriptAct_DivideFloat_B_14, out logic_uScriptAct_DivideFloat_FloatResult_14, out logic_uScriptAct_DivideFloat_IntResult_14);
				// With a scale read as (4, 2), x_tiling 2 and y_tiling 4, the chain leaves x at 2
				// and y at 0.5 here, so (2, 0.5) is written; the next update then starts from that
				// value.
				local_y_tile_System_Single = (System.Single)logic_uScriptAct_DivideFloat_FloatResult_14;
				bool isOutLogic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_14 = logic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_14.Out;
				if (isOutLogic_uScriptAct_DivideFloat_uScriptAct_DivideFloat_14)
				{
					Relay_In_11();
				}
		}
	}
