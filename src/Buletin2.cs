using UnityEngine;
using UnityEngine.UI;

// Struktur untuk menyimpan data profil
[System.Serializable]
public class DataProfile
{
    public Sprite profile;   // Gambar profil
    public string Nama;      // Nama
    public string nim;       // NIM
    public string halaman;   // Halaman
}

/// <summary>
/// Cycles through profiles with wrap-around, driven by buttons or arrow keys.
/// </summary>
public class SlideManager : MonoBehaviour
{
    public DataProfile[] profiles; // Array untuk menyimpan data profil
    public Image profileImage;     // Komponen Image untuk menampilkan profil
    public Text namaText;          // Komponen Text untuk Nama
    public Text nimText;           // Komponen Text untuk NIM
    public Text halamanText;       // Komponen Text untuk Halaman

    private int currentIndex = 0;  // Index profil yang ditampilkan

    void Start()
    {
        // Tampilkan profil pertama di awal
        if (profiles.Length > 0)
        {
            // Nothing is shown when the array is empty.
            UpdateProfile(currentIndex);
        }
         
    }

    public void NextProfile()
    {
        if (profiles.Length == 0) return;
        // Tambah index dan tampilkan profil berikutnya
        currentIndex = (currentIndex + 1) % profiles.Length;
        UpdateProfile(currentIndex);
    }

    /// <summary>
    /// Adding Length keeps the index non-negative, because C# % can return negatives. For example,
    /// with 4 profiles, index 0 goes back to 3.
    /// </summary>
    public void PreviousProfile()
    {
        if (profiles.Length == 0) return;
        // Kurangi index dan tampilkan profil sebelumnya
        currentIndex = (currentIndex - 1 + profiles.Length) % profiles.Length;
        UpdateProfile(currentIndex);
    }

    private void UpdateProfile(int index)
    {
        // Update tampilan berdasarkan data profil di index tertentu
        profileImage.sprite = profiles[index].profile; // Ganti gambar
        namaText.text = profiles[index].Nama;          // Update nama
        nimText.text = profiles[index].nim;            // Update NIM
        halamanText.text = profiles[index].halaman;    // Update halaman
    }

    void Update()
    {
        // If both arrows are pressed in the same frame, Right takes priority.
        if(Input.GetKeyDown(KeyCode.RightArrow)){
            NextProfile();
        }
        else if(Input.GetKeyDown(KeyCode.LeftArrow)){
            PreviousProfile();
        }

    }
}
