// Stand-in for Unity UI (UnityEngine.EventSystems.EventTrigger): scene-wired callbacks for UI
// events (src's own global EventTrigger is a different class). Written from its callers in src/.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
}
