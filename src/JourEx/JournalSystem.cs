/*
 * Declares JournalSystem as an empty singleton component inside JourEx.
 */
namespace JourEx {

    public class JournalSystem : MonoBehaviourSingleton<JournalSystem> {
    }
}
