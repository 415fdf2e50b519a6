/*
 * Holds three inspector fields and an empty Start; nothing in the class reads them.
 */
using UnityEngine;

public class TestGold : MonoBehaviour
{
    public int testAddGold = 0;

    public bool isSetMotoLock = false;

    public bool isClearLocalDB = false;

    void Start()
    {
    }


}
