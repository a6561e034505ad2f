/*
 * Runs the ship minigame: horizontal input moves the ship along local X within minX to maxX,
 * holding Interact fires projectiles at a fixed interval, and meteors spawn on a timer. Spawned
 * objects are parented to the ship's parent so they share its local space.
 */
using UnityEngine;

public class SpaceshipSteeringMinigame : MonoBehaviour {
    public Transform spaceshipTransform;
    public GameObject meteorPrefab;
    public GameObject projectilePrefab;

    public float spaceshipSpeed = 10f;

    public float minX = -4f;
    public float maxX = 4f;

    public float meteorSpawnRate = 2f;
    public float meteorSpawnZ = 4.5f;
    float meteorTimer;

    public float projectileSpawnZ = -3f;

    public float projectileSpawnRate = .5f;
    float projectileTimer;

    PlayerInputActions input;

    public void OnEnable() {
        input = PlayerInputActions.GetInstance();
    }

    public void Update() {

        //Move spaceship
        Vector3 shipLocalPosition = spaceshipTransform.localPosition;
        shipLocalPosition.x += input.MoveHorizontal.Value * Time.deltaTime * spaceshipSpeed;
        shipLocalPosition.x = Mathf.Clamp(shipLocalPosition.x, minX, maxX);
        spaceshipTransform.localPosition = shipLocalPosition;


        //Spawn projectiles
        if (input.Interact.IsPressed) {
            projectileTimer -= Time.deltaTime;

            // The timer is zeroed whenever Interact is released, so a fresh press fires at once
            // and then every projectileSpawnRate seconds while held.
            if (projectileTimer <= 0) {
                projectileTimer = projectileSpawnRate;
                Transform projectile = GameObject.Instantiate(projectilePrefab, spaceshipTransform.parent).transform;
                Vector3 localPosition = spaceshipTransform.localPosition;
                localPosition.z = projectileSpawnZ;

                projectile.localPosition = localPosition;
            }

        } else {
            projectileTimer = 0;
        }

        //Spawn meteors
        meteorTimer += Time.deltaTime;

        if (meteorTimer > meteorSpawnRate) {
            meteorTimer = 0;
            Transform meteor = GameObject.Instantiate(meteorPrefab, this.spaceshipTransform.parent).transform;
            // Meteors appear at a random X within the ship's range, at the ship's height and
            // meteorSpawnZ; the timer resets to zero, dropping any overshoot.
            meteor.localPosition = new Vector3(Random.Range(minX, maxX), spaceshipTransform.localPosition.y, meteorSpawnZ);
        }
    }
}
