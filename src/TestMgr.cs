/*
 * Declares TestMgr with no members, deriving from MonoSingleton of itself.
 */
using UnityEngine;

public class TestMgr : MonoSingleton<TestMgr> {
}
