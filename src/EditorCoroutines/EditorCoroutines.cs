/*
 * Declares an empty EditorCoroutines class in its own namespace, with no members.
 */
using UnityEngine;

namespace EditorCoroutines {
    public class EditorCoroutines
    {
        
    }
}
