using UnityEngine;

/// <summary>
/// Spawns one random food item every jeda seconds at this object's x position.
/// </summary>
public class MunculMakanan : MonoBehaviour
{
    private float timer = 0f; 
    public float jeda = 0.8f;

    public GameObject[] obyekMakanan; 

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer > jeda)
        {
            // The upper bound is exclusive, so every element can be chosen.
            int index = Random.Range(0, obyekMakanan.Length);
            // The y and z positions are fixed. Only x follows the spawner.
            Vector3 posisi = new Vector3(transform.position.x, -2.17f, 0f);
            Instantiate(obyekMakanan[index], posisi, Quaternion.identity);
            // Resetting to 0 drops the overshoot, so intervals run slightly longer than jeda.
            timer = 0; // Reset timer setelah spawn makanan
        }
    }
}
