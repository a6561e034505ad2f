/*
 * When run, changes the chat-bubble setup of a character's ChatMouthpiece and ends at once. It
 * sets the anchor radius and angle, optionally moves the attached bubble, and can swap the bubble
 * prefab.
 */
using UnityEngine;
using System;
using LivelyChatBubbles;

namespace SelveFen
{
	[Serializable]
	[SubActionGroup(SubActionGroup.Dialogue)]
	[SubActionNoWait]
	public class SubActionChangeBubble : SubAction
	{
		/// <summary>
		/// The follower target  object.
		/// </summary>
		public InteractiveObjectCharacter character;
		public float posX;
		public float posY;
		public float posX_Update;
		public float posY_Update;
		public ChatBubble newPrefab;
		public float newRadius = 0.35f;
		public float newAngle = 90;
		public bool updatePositionBubble;


		public override string GetName()
		{
			return "Update " + ((character != null) ? character.l_name : "NULL") + " chat bubble";
		}

		protected override void OnStart()
		{
			// A null character skips all changes, but the step still ends.
			if (character != null && character.transform != null)
			{
				var chatMouth = character.transform.GetComponentInChildren<ChatMouthpiece>();

				chatMouth.ChatAnchor.AttachedRadius = newRadius;
				chatMouth.ChatAnchor.AttachedAngle = newAngle;

				// Moves the bubble now shown to world point (posX_Update, posY_Update, 0), but
				// only when updatePositionBubble is set.
				if (chatMouth.ChatAnchor.AttachedBubble != null && updatePositionBubble)
				{
					
					chatMouth.ChatAnchor.AttachedBubble.rectTransform.SetPositionAndRotation(new Vector3(posX_Update, posY_Update), Quaternion.identity);
				}

				if (newPrefab != null) {
					chatMouth.ChatBubblePrefab = newPrefab;
				}

				// Both values zero means the prefab keeps its position; otherwise the prefab's own
				// rectTransform is moved.
				if (newPrefab != null && (posX != 0 || posY != 0)) {
					newPrefab.rectTransform.SetPositionAndRotation(new Vector3(posX, posY), Quaternion.identity);
				}
				
			}

			isEnded = true;
		}

		protected override void OnUpdate()
		{

		}
	}
}
