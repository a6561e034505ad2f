/*
 * Makes the whole group of seven named characters look at one of them at once. Awake fills this
 * class's own static references from Resources, separately from LookAtMediator's copies. Each
 * AllLookAt method hands one target to ExecuteLookAt, which passes every character through
 * ProcessCharacter. A character looks toward the target unless it is the target or the target is
 * null; in that case its look is cleared, and AllClear uses this to reset everyone.
 */
using SelveFen;
using UnityEngine;

public class LookAtMediatorParent : MonoBehaviour {

    private const string PATH_TO_CHARACTERS = "SelveFenCharacters";

    /// <summary>
    /// Static references shared by every LookAtMediatorParent. A name with no matching asset stays
    /// null, and that character is skipped as a source.
    /// </summary>
    private static InteractiveObjectCharacter moro;

    private static InteractiveObjectCharacter vinnie;

    private static InteractiveObjectCharacter zik;

    private static InteractiveObjectCharacter nomica;

    private static InteractiveObjectCharacter cori;

    private static InteractiveObjectCharacter xam;

    private static InteractiveObjectCharacter ukrah;

    /// <summary> Check if first scene is initialized </summary>
    private static bool isInitialized = false;

    /// <summary>
    /// Loads only in the first instance to wake; later instances reuse the static references. A
    /// later asset with a duplicate l_name overwrites an earlier one.
    /// </summary>
    public void Awake() {
        if ( !isInitialized ) {
            isInitialized = true;
            InteractiveObjectCharacter[] characters = Resources.LoadAll<InteractiveObjectCharacter>( PATH_TO_CHARACTERS );
            foreach ( InteractiveObjectCharacter item in characters ) {
                if ( item.l_name == "MORO" ) {
                    moro = item;
                }
                else if ( item.l_name == "VINNIE" ) {
                    vinnie = item;
                }
                else if ( item.l_name == "ZIK" ) {
                    zik = item;
                }
                else if ( item.l_name == "NOMICA" ) {
                    nomica = item;
                }
                else if ( item.l_name == "CORI" ) {
                    cori = item;
                }
                else if ( item.l_name == "XAM" ) {
                    xam = item;
                }
                else if ( item.l_name == "UKRAH" ) {
                    ukrah = item;
                }
            }
        }
    }

    /// <summary>
    /// The level is passed through unchanged; ProcessCharacter maps it to a look type and an
    /// optional rotation.
    /// </summary>
    public void AllLookAtMoro( int lookAtLevel ) {
        ExecuteLookAt( moro, lookAtLevel );
    }

    public void AllLookAtVinnie( int lookAtLevel ) {
        ExecuteLookAt( vinnie, lookAtLevel );
    }

    public void AllLookAtZik( int lookAtLevel ) {
        ExecuteLookAt( zik, lookAtLevel );
    }

    public void AllLookAtNomica( int lookAtLevel ) {
        ExecuteLookAt( nomica, lookAtLevel );
    }

    public void AllLookAtCori( int lookAtLevel ) {
        ExecuteLookAt( cori, lookAtLevel );
    }

    public void AllLookAtXam( int lookAtLevel ) {
        ExecuteLookAt( xam, lookAtLevel );
    }

    public void AllLookAtUkrah( int lookAtLevel ) {
        ExecuteLookAt( ukrah, lookAtLevel );
    }

    /// <summary>
    /// A null target makes every present character clear its look.
    /// </summary>
    public void AllClear() {
        ExecuteLookAt( null, 0 );
    }

    /// <summary>
    /// Visits the seven characters in a fixed order and handles each one independently, so a
    /// missing character does not stop the rest.
    /// </summary>
    private void ExecuteLookAt(
        InteractiveObjectCharacter target,
        int lookAtLevel
        ) {
        ProcessCharacter( moro, target, lookAtLevel );
        ProcessCharacter( vinnie, target, lookAtLevel );
        ProcessCharacter( zik, target, lookAtLevel );
        ProcessCharacter( nomica, target, lookAtLevel );
        ProcessCharacter( cori, target, lookAtLevel );
        ProcessCharacter( xam, target, lookAtLevel );
        ProcessCharacter( ukrah, target, lookAtLevel );
    }

    /// <summary>
    /// The target must have a LookAtIK component whose solver head transform is used as the look
    /// point.
    /// </summary>
    private void ProcessCharacter(
        InteractiveObjectCharacter source,
        InteractiveObjectCharacter target,
        int lookAtLevel
        ) {
        if ( source != null && source.transform != null ) {
            CustomLookAt sourceCustomLookAt = source.transform.GetComponent<CustomLookAt>();
            if ( sourceCustomLookAt != null ) {
                // The character equal to the target clears its look instead of looking at itself.
                // For example, AllLookAtZik makes the other six look at Zik and clears Zik's own
                // look.
                if ( source != target && target != null ) {
                    // Remainder 2 of the level mod 3 gives LookAtType 0, remainder 1 gives 1 and
                    // remainder 0 gives 2; level 5 gives 0.
                    sourceCustomLookAt.LookAt(
                            ( LookAtType ) ( lookAtLevel % 3 == 2 ? 0 :
                                             lookAtLevel % 3 == 1 ? 1 : 2 ),
                            target.transform.GetComponent<RootMotion.FinalIK.LookAtIK>().solver.head.transform,
                            true
                        );
                    // Levels above 2 also rotate the source toward the target's position.
                    if ( lookAtLevel > 2 ) {
                        source.RotateTo( target.transform.position, false );
                    }
                }
                else {
                    sourceCustomLookAt.ClearLookAt();
                }
            }
        }
    }
}
