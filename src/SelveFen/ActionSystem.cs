/*
 * Runs scripted actions as step sequences, several at once. Trigger and the TryTrigger overloads
 * copy an action's steps into four parallel lists and start step 0. Each Update advances every
 * action past steps that have ended or need no wait, and treats If, Else and EndIf steps as
 * branches. It then updates all started steps. An action past its last step is passed to
 * OnActionEnd and removed.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

namespace SelveFen
{
	public class ActionSystem : MonoBehaviourSingleton<ActionSystem>
	{
		/// <summary>
		/// Entry i here matches entry i of the three lists below, and all four are added and
		/// removed together.
		/// </summary>
		private List<ActionMain> currentActions = new List<ActionMain>();
		/// <summary>
		/// Position of the step each action is waiting on.
		/// </summary>
		private List<int> currentSubActionsIndex = new List<int>();
		/// <summary>
		/// Counts how many If blocks each action is inside; an Else only skips while this is above
		/// zero.
		/// </summary>
		private List<int> currentIndents = new List<int>();
		/// <summary>
		/// Steps started so far. Each gets Update every frame until it reports ended.
		/// </summary>
		private List<SubAction> processedSubActions = new List<SubAction>();
		private List<List<SubAction>> currentSubActions = new List<List<SubAction>>();

		/// <summary>
		/// Invoked before removal, so IsAction still returns true inside the handler.
		/// </summary>
		public Action<ActionMain> OnActionEnd;

		public bool IsAction(ActionMain action)
		{
			return currentActions.Contains(action);
		}

		public void Trigger(ActionMain action)
		{
			// Each run gets its own copy, and step 0 starts now. With no steps, the next Update
			// ends the action because index 0 already equals the count.
			var subActions = new List<SubAction>();
			subActions.AddRange(action.subActions);
			currentSubActions.Add(subActions);
			currentActions.Add(action);
			currentSubActionsIndex.Add(0);
			currentIndents.Add(0);
			if (subActions.Count > 0)
			{
				subActions[0].Execute();
				processedSubActions.Add(subActions[0]);
			}
		}

		public bool TryTrigger(ActionScene action, bool isEnter)
		{
			if (action.CanTrigger(isEnter))
			{
				var subActions = new List<SubAction>();
				subActions.AddRange(action.subActions);
				currentSubActions.Add(subActions);
				currentActions.Add(action);
				currentSubActionsIndex.Add(0);
				currentIndents.Add(0);
				if (subActions.Count > 0)
				{
					subActions[0].Execute();
					processedSubActions.Add(subActions[0]);
				}
				return true;
			}
			return false;
		}

		public bool TryTrigger(ActionCollision action, InteractiveObjectCharacter character, InteractiveObjectCharacter follower, bool isEnter)
		{
			if (action.CanTrigger(character, follower, isEnter))
			{
				var subActions = new List<SubAction>();
				subActions.AddRange(action.subActions);
				currentSubActions.Add(subActions);
				currentActions.Add(action);
				currentSubActionsIndex.Add(0);
				currentIndents.Add(0);
				if (subActions.Count > 0)
				{
					subActions[0].Execute();
					processedSubActions.Add(subActions[0]);
				}
				return true;
			}
			return false;
		}

		public bool TryTrigger(ActionInteract action, InteractiveObjectItem item, InteractiveObjectCharacter follower, InteractiveObjectHotspot hotspot)
		{
			if (action.executionType != ExecutionInteractType.CalledByOtherAction)
			{
				if (action.CanTrigger(item, follower))
				{
					var subActions = new List<SubAction>();
					subActions.AddRange(action.subActions);
					// Both inserts go at position 0, so the order becomes move, rotate, then the
					// action's own steps.
					if (action.executionType == ExecutionInteractType.AtTarget && hotspot != null)
					{
						SubActionRotateTo rotateToHotspot = ScriptableObject.CreateInstance<SubActionRotateTo>();
						rotateToHotspot.movableObject = InteractiveSystem.playerEntity.characterObject;
						rotateToHotspot.targetObject = hotspot;
						SubActionMoveTo moveToHotspot = ScriptableObject.CreateInstance<SubActionMoveTo>();
						moveToHotspot.movableObject = InteractiveSystem.playerEntity.characterObject;
						moveToHotspot.targetObject = hotspot;
						subActions.Insert(0, rotateToHotspot);
						subActions.Insert(0, moveToHotspot);
					}
					currentSubActions.Add(subActions);
					currentActions.Add(action);
					currentSubActionsIndex.Add(0);
					currentIndents.Add(0);
					if (subActions.Count > 0)
					{
						subActions[0].Execute();
						processedSubActions.Add(subActions[0]);
					}
					return true;
				}
			}
			return false;
		}

		void Update()
		{
			for (int i = 0; i < currentActions.Count; i++)
			{
				// gdy wykonał wszystkie
				int index = currentSubActionsIndex[i];
				if (index >= currentSubActions[i].Count)
				{
					if (OnActionEnd != null)
					{
						OnActionEnd((currentActions[i]));
					}
					currentActions.RemoveAt(i);
					currentSubActionsIndex.RemoveAt(i);
					currentIndents.RemoveAt(i);
					currentSubActions.RemoveAt(i);
					i--;
				}
				else
				{
					var subAction = currentSubActions[i][index];
					// Keeps starting steps in the same frame until one is still running with
					// waitForEnd set.
					while (subAction.IsEnded() || !subAction.waitForEnd)
					{
						if (subAction as SubActionIf != null)
						{
							// A true If falls through to the advance below and enters its branch.
							currentIndents[i]++;
							if (!(subAction as SubActionIf).GetResult())
							{
								int indentStack = 0;
								// For a false If, skips forward to the matching Else or EndIf.
								// indentStack counts nested Ifs so their inner Else and EndIf are
								// passed over. Example: If(false) A If B EndIf Else C EndIf stops
								// on the outer Else, and C runs next.
								while (indentStack > 0 || (subAction as SubActionElse) == null && (subAction as SubActionEndIf) == null)
								{
									if (indentStack > 0 && ((subAction as SubActionEndIf)) != null)
									{
										indentStack = Mathf.Max(0, indentStack - 1);
									}
									currentSubActionsIndex[i] = ++index;
									if (index >= currentSubActions[i].Count)
									{
										break;
									}
									subAction = currentSubActions[i][index];
									if (subAction as SubActionIf != null)
									{
										indentStack++;
									}
								}
								// No Else or EndIf is left, so the index is past the end and the
								// action ends on the next Update.
								if (index >= currentSubActions[i].Count)
								{
									break;
								}
								// On EndIf the block closes here. On Else it stays open, and the
								// advance below steps past the Else into its branch.
								if (subAction as SubActionEndIf != null)
								{
									currentIndents[i]--;
								}
							}
						}
						else if (subAction as SubActionEndIf != null)
						{
							currentIndents[i] = Mathf.Max(0, currentIndents[i] - 1);
						}
						else if (subAction as SubActionElse != null)
						{
							// An Else reached in normal flow, after a true branch, skips to the
							// matching EndIf, counting nested Ifs as above. An Else outside any If
							// acts as a plain step.
							if (currentIndents[i] > 0)
							{
								int indentStack = 0;
								while (indentStack > 0 || subAction as SubActionEndIf == null)
								{
									if (indentStack > 0 && ((subAction as SubActionEndIf)) != null)
									{
										indentStack = Mathf.Max(0, indentStack - 1);
									}
									currentSubActionsIndex[i] = ++index;
									if (index >= currentSubActions[i].Count)
									{
										break;
									}
									subAction = currentSubActions[i][index];
									if (subAction as SubActionIf != null)
									{
										indentStack++;
									}
								}
								if (index >= currentSubActions[i].Count)
								{
									break;
								}
								currentIndents[i]--;
							}
						}

						// Running off the end leaves the index equal to the count, which ends the
						// action on the next Update.
						currentSubActionsIndex[i] = ++index;
						if (index >= currentSubActions[i].Count)
						{
							break;
						}
						subAction = currentSubActions[i][index];
						subAction.Execute();
						processedSubActions.Add(subAction);
					}
				}
			}

			// Walks backwards so RemoveAt can't shift entries not yet visited. Steps of all
			// actions share this list.
			for (int i = processedSubActions.Count - 1; i >= 0; i--)
			{
				var subAction = processedSubActions[i];				
				subAction.Update();
				if (subAction.IsEnded())
				{
					processedSubActions.RemoveAt(i);
				}
			}
		}

		/// <summary>
		/// True if any running action has blockPlayerInput set.
		/// </summary>
		public bool IsInputBlocked()
		{
			foreach (var action in currentActions)
			{
				if (action.blockPlayerInput)
				{
					return true;
				}
			}
			return false;
		}
	}
}
