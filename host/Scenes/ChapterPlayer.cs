// The chapter's player character on its ground collider, as a chapter scene holds it, and the
// Cinemachine brain with the CinemachineSwitcher on the main camera.
using CamSwap;
using Cinemachine;
using LivelyChatBubbles;
using Pathfinding;
using RootMotion.FinalIK;
using SelveFen;
using UnityEngine;

public static class ChapterPlayer
{
    public static GameObject Build()
    {
        var ground = new GameObject("Ground");
        var floor = ground.AddComponent<BoxCollider>();
        floor.center = new Vector3(0, -0.5f, 0);
        floor.size = new Vector3(200, 1, 200);

        var character = ScriptableObject.CreateInstance<InteractiveObjectCharacter>();
        character.name = "Player";
        character.l_name = "Player";
        // The asset's serialized id: the same in every build of the scene, as inventories are keyed by it.
        character.id = "0d1f4c5e-7a2b-4e39-9b61-3c8e5f2a9d70";

        var player = Character("Player", character);
        player.GetComponent<EntityCharacter>().isMain = true;
        player.GetComponent<NPCControls>().enabled = false;

        var camera = GameObject.FindWithTag("MainCamera");
        camera.AddComponent<CinemachineBrain>();
        camera.AddComponent<CinemachineSwitcher>().followActor = player.GetComponent<CinematicActor>();
        return player;
    }

    /// <summary>
    /// A character as the scenes hold one: both control components (the player's enabled, the NPC's
    /// disabled, or the other way round), the body, the animator, pathfinding, look-at, hands and mouthpiece.
    /// </summary>
    public static GameObject Character(string name, InteractiveObjectCharacter character)
    {
        var go = new GameObject(name);
        go.AddComponent<Rigidbody>();
        var capsule = go.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 0.9f, 0);
        capsule.radius = 0.3f;
        capsule.height = 1.8f;
        go.AddComponent<Animator>().runtimeAnimatorController = Controller();
        go.AddComponent<PlayerCharacter>();
        go.AddComponent<EntityCharacter>().characterObject = character;
        go.AddComponent<Seeker>();

        var head = Bone("Head", go.transform, new Vector3(0, 1.6f, 0));
        var ik = go.AddComponent<LookAtIK>();
        ik.solver.head.transform = head;
        go.AddComponent<CustomLookAt>().lookAtPoint = Bone("LookAtPoint", go.transform, new Vector3(0, CustomLookAt.LOOK_AT_HEIGHT, CustomLookAt.LOOK_AT_DISTANCE));

        var target = Bone("InteractionTarget", go.transform, new Vector3(0, 1, 0.5f)).gameObject.AddComponent<InteractionObject>();
        target.events = new[] { new InteractionObject.InteractionEvent { time = 1f, messages = new[] { new InteractionObject.Message { function = "InteractionEnded" } } } };
        go.AddComponent<InteractionSystem>();

        var props = go.AddComponent<CharacterProps>();
        props.leftHandBone = Bone("LeftHand", go.transform, new Vector3(-0.4f, 1, 0));
        props.leftHand = props.leftHandBone.gameObject;
        props.rightHandBone = Bone("RightHand", go.transform, new Vector3(0.4f, 1, 0));
        props.rightHand = props.rightHandBone.gameObject;
        props.mouthBone = Bone("Mouth", head, new Vector3(0, -0.1f, 0.1f));
        props.mouthBone.gameObject.AddComponent<ChatMouthpiece>();

        go.AddComponent<CinematicActor>();
        go.AddComponent<WalkableActor>();
        var controls = go.AddComponent<PlayerControls>();
        controls.interactionObject = target;
        controls.interactionPoint = target.transform;
        var npc = go.AddComponent<NPCControls>();
        npc.characterObject = character;
        npc.interactionObject = target;
        npc.interactionPoint = target.transform;
        return go;
    }

    static Transform Bone(string name, Transform parent, Vector3 localPosition)
    {
        var bone = new GameObject(name).transform;
        bone.SetParent(parent, false);
        bone.localPosition = localPosition;
        return bone;
    }

    /// <summary>
    /// The character controller: the locomotion state the root motion comes from, and the cutscene
    /// machine whose behaviour PlayerCharacter and CustomLookAt look up.
    /// </summary>
    public static RuntimeAnimatorController Controller()
    {
        var controller = new RuntimeAnimatorController { name = "Character" };
        controller.AddState("Locomotion").loop = true;
        controller.AddMachine("Cutscene", ScriptableObject.CreateInstance<CutsceneStateBehaviour>());
        return controller;
    }
}
