/*
 * When a dying enemy calls it, rolls a six-sided die and on a 6 spawns the first loot prefab here.
 * The prefab needs a Rigidbody, which gets an upward impulse of jumpForce.
 */
using UnityEngine;

public class LootController : MonoBehaviour
{
    public float jumpForce = 6.0f;
    public GameObject[] lootDrops;
    
    public void DropLoot()
    {
        int randomRoll = UnityEngine.Random.Range(1, 7);
        Debug.Log("Loot Roll: " + randomRoll.ToString());
        if (randomRoll == 6)
        {
            GameObject lootDropped = Instantiate(lootDrops[0], transform.position, transform.rotation);
            Rigidbody lootRigidbody = lootDropped.GetComponent<Rigidbody>();
            lootRigidbody.AddForce(Vector3.up * jumpForce, ForceMode.Impulse);
        }
    }
}
