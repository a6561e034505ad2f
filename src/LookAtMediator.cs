/*
 * Turns one character's look toward one of seven named characters. Awake fills seven static
 * references once from Resources. Each public LookAt method passes the configured character as
 * source and a named character as target to ExecuteLookAt. The BothWays variants then repeat the
 * call with the roles swapped. ExecuteLookAt drives the source's CustomLookAt toward the target's
 * LookAtIK head transform and, for levels above 2, also rotates the source toward the target.
 * ClearLookAt resets only the configured character.
 */
using SelveFen;
using UnityEngine;

public class LookAtMediator : MonoBehaviour {

    /// <summary>
    /// Resources folder searched by Awake; every InteractiveObjectCharacter asset under it is
    /// loaded and matched by l_name.
    /// </summary>
    private const string PATH_TO_CHARACTERS = "SelveFenCharacters";

    /// <summary>
    /// Source of every single-direction look and the other party of each BothWays pair.
    /// </summary>
    public InteractiveObjectCharacter character;

    /// <summary>
    /// Static, so all LookAtMediator instances share these seven references. A name with no
    /// matching asset leaves its reference null, and calls that use it as source then do nothing.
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
    /// The static flag makes the lookup run once per application run, in the first instance to
    /// wake. Characters come from the Resources folder SelveFenCharacters and are matched by l_name.
    /// Unknown names are ignored, and a later duplicate overwrites an earlier one.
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
    /// Only character moves; the target's own look is unchanged.
    /// </summary>
    public void LookAtMoro( int lookAtLevel ) {
        ExecuteLookAt( character, moro, lookAtLevel );
    }

    public void LookAtVinnie( int lookAtLevel ) {
        ExecuteLookAt( character, vinnie, lookAtLevel );
    }

    public void LookAtZik( int lookAtLevel ) {
        ExecuteLookAt( character, zik, lookAtLevel );
    }

    public void LookAtNomica( int lookAtLevel ) {
        ExecuteLookAt( character, nomica, lookAtLevel );
    }

    public void LookAtCori( int lookAtLevel ) {
        ExecuteLookAt( character, cori, lookAtLevel );
    }

    public void LookAtXam( int lookAtLevel ) {
        ExecuteLookAt( character, xam, lookAtLevel );
    }

    public void LookAtUkrah( int lookAtLevel ) {
        ExecuteLookAt( character, ukrah, lookAtLevel );
    }

    /// <summary>
    /// The configured character looks first, then the roles are swapped, so both face each other at
    /// the same level.
    /// </summary>
    public void LookAtMoroBothWays( int lookAtLevel ) {
        ExecuteLookAt( character, moro, lookAtLevel );
        ExecuteLookAt( moro, character, lookAtLevel );
    }

    public void LookAtVinnieBothWays( int lookAtLevel ) {
        ExecuteLookAt( character, vinnie, lookAtLevel );
        ExecuteLookAt( vinnie, character, lookAtLevel );
    }

    public void LookAtZikBothWays( int lookAtLevel ) {
        ExecuteLookAt( character, zik, lookAtLevel );
        ExecuteLookAt( zik, character, lookAtLevel );
    }

    public void LookAtNomicaBothWays( int lookAtLevel ) {
        ExecuteLookAt( character, nomica, lookAtLevel );
        ExecuteLookAt( nomica, character, lookAtLevel );
    }

    public void LookAtCoriBothWays( int lookAtLevel ) {
        ExecuteLookAt( character, cori, lookAtLevel );
        ExecuteLookAt( cori, character, lookAtLevel );
    }

    public void LookAtXamBothWays( int lookAtLevel ) {
        ExecuteLookAt( character, xam, lookAtLevel );
        ExecuteLookAt( xam, character, lookAtLevel );
    }

    public void LookAtUkrahBothWays( int lookAtLevel ) {
        ExecuteLookAt( character, ukrah, lookAtLevel );
        ExecuteLookAt( ukrah, character, lookAtLevel );
    }

    /// <summary>
    /// Clears only the configured character's look; a target turned by a BothWays call keeps
    /// looking. Expects character to carry a CustomLookAt component.
    /// </summary>
    public void ClearLookAt() {
        if ( character != null && character.transform != null ) {
            CustomLookAt characterLookAt = character.transform.GetComponent<CustomLookAt>();
            characterLookAt.ClearLookAt();
        }
    }

    /// <summary>
    /// Does nothing when the source is missing or has no CustomLookAt. The target must have a
    /// LookAtIK whose solver head transform becomes the look point.
    /// </summary>
    private void ExecuteLookAt(
        InteractiveObjectCharacter source, 
        InteractiveObjectCharacter target,
        int lookAtLevel
        ) {
        if ( source != null && source.transform != null ) {
            CustomLookAt sourceCustomLookAt = source.transform.GetComponent<CustomLookAt>();
            if ( sourceCustomLookAt != null ) {
                // The level's remainder mod 3 picks the LookAtType: remainder 2 gives 0, remainder
                // 1 gives 1 and remainder 0 gives 2. For example, level 4 gives type 1 and level 3
                // gives type 2. A negative level such as -1 has remainder -1 in C#, so it also
                // gives 2.
                sourceCustomLookAt.LookAt(
                    (LookAtType) ( ( lookAtLevel % 3 == 2 ? 0 :
                                     lookAtLevel % 3 == 1 ? 1 :
                                                            2
                        ) ),
                    target.transform.GetComponent<RootMotion.FinalIK.LookAtIK>().solver.head.transform,
                     true
                     );
                // Levels 3 and up also rotate the source toward the target's position. Level 4
                // therefore looks with type 1 and rotates, while level 1 only looks with type 1.
                if ( lookAtLevel > 2 ) {
                    source.RotateTo( target.transform.position, false );
                }
            }
        }
    }

}
