/*
 * Adds or destroys one component on chosenObject. The component's type is named by the
 * componentType enum or, when that is None, by the componentName string. When enabledComponent is
 * None, it instead looks up a ProximityToggle or ToggableTransform on the object. Every path
 * finishes in the same start call, and nothing happens when chosenObject is null.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace SelveFen
{
	[Serializable]
	[SubActionNoWait]
	[SubActionGroup(SubActionGroup.Scene)]
	public class SubActionManageComponentsObject : SubAction
	{

		/// <summary>
		/// Picks the operation; None sends OnStart to the component look-up branch instead of
		/// adding or destroying.
		/// </summary>
		public enum EnabledComponent
		{
			None,
			Add,
			Destroy,
		}

		/// <summary>
		/// Member names are passed as type names to Type.GetType and GetComponent, so renaming a
		/// member changes which type is resolved.
		/// </summary>
		public enum ComponentType
		{
			None,
			ProximityToggle,
			ToggableTransform,
		}

		/// <summary>
		/// [Serializable] lets Unity save this nested value and show it inline in the inspector.
		/// </summary>
		[Serializable]
		public class ProximityToggleValue
		{
			public ToggableTransform toggle;
			public float distance;
		}

		[Serializable]
		public class ToggableTransformValue
		{

			[Serializable]
			public class Defaults
			{
				public float defaultTimeOn		= 1f;
				public Ease defaultOnEasings	= Ease.Linear;
				[Space]
				public float defaultTimeOff		= 1f;
				public Ease defaultOffEasings	= Ease.Linear;
				[Space]
				public float defaultDelayOn;
				public float defaultDelayOff;
				[Space]
				public bool startOpened			= false;
				public bool isLocked			= false;
			}

			public AudioClip openSFX;
			public AudioClip closeSFX;
			public Defaults defaults;
			public Transform dropNewElementsHere;
		}

		public EnabledComponent enabledComponent = EnabledComponent.None;

		public ComponentType _componentType = ComponentType.None;
		public ComponentType componentType { get { return _componentType; } set { _componentType = value; } }
		public GameObject chosenObject;
		public string componentName;

		public ProximityToggleValue proximityToggleValue;
		public ToggableTransformValue toggableTransformValue;

	
		/// <summary>
		/// The label joins the operation, then the enum name or componentName, then the object
		/// name, with "NULL" for unset parts. For example, Add, ProximityToggle and an object named
		/// Door give "Add COMPONENT: ProximityToggle FROM OBJECT: Door".
		/// </summary>
		public override string GetName()
		{
			if (enabledComponent != EnabledComponent.None)
			{
				if (componentType != ComponentType.None)
				{
					return (enabledComponent.ToString() + " COMPONENT: " + componentType.ToString() + " FROM OBJECT: " + (chosenObject != null ? chosenObject.name : "NULL"));
				}
				else
				{
					if (componentType == ComponentType.None)
					{

						return (enabledComponent.ToString() + " COMPONENT: " + (componentName != string.Empty ? componentName : "NULL") + " FROM OBJECT: " + (chosenObject != null ? chosenObject.name : "NULL"));
					}
				}
			}
			else { return "Enabled Component = " + enabledComponent.ToString(); }

			return "abcd";
		}

		protected override void OnStart()
		{
			if (chosenObject != null)
			{
				if (enabledComponent != EnabledComponent.None) {
					switch (enabledComponent)
					{
						case EnabledComponent.Add:

							if (componentType != ComponentType.None)
							{
								// Type.GetType returns null when no type with that name is found
								// in the calling assembly or mscorlib.
								Type type = Type.GetType(componentType.ToString());
								chosenObject.AddComponent(type);
							}
							else
							{if (componentType == ComponentType.None && componentName != string.Empty) { 
									Type type = Type.GetType(componentName);
									chosenObject.AddComponent(type);
                                }

							}
							break;

						case EnabledComponent.Destroy:
							if (componentType != ComponentType.None)
							{
								// GetComponent(string) matches by type name and returns null when
								// the object has no such component.
								UnityEngine.Component componentToDestroy = chosenObject.GetComponent(componentType.ToString());
								MonoBehaviour.Destroy(componentToDestroy);
							}
							else
							{
								// An empty componentName together with componentType None leaves
								// the object untouched.
								if (componentType == ComponentType.None && componentName != string.Empty)
								{
									UnityEngine.Component componentToDestroy = chosenObject.GetComponent(componentName);
									MonoBehaviour.Destroy(componentToDestroy);
								}							}
							break;}
				}
				else
				{
					// Only ProximityToggle and ToggableTransform have cases; None matches neither
					// and falls through to finishing.
					switch (componentType)
					{
						case ComponentType.ProximityToggle:
							ProximityToggle proxToggle = chosenObject.GetComponent<ProximityToggle>();
							if (proxToggle != null)
							{

							}
							break;

						case ComponentType.ToggableTransform:
							ToggableTransform toggableTransform = chosenObject.GetComponent<ToggableTransform>();
							if (toggableTransform != null)
							{ }
							break;
					}
				}
			}
			isEnded = true;
		}

		protected override void OnUpdate()
		{

		}
	}
}
