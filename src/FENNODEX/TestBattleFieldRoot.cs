/*
 * Declares an empty MonoBehaviour component with no fields or behaviour of its own.
 */
using UnityEngine;

namespace FENNODEX
{
    public class TestBattleFieldRoot : MonoBehaviour
    {
    }
}
