/*
 * Drives a navigation panel kept as one instance across scene loads. The panel starts hidden. Open
 * pauses the game through GameManager and fills one UI slot per destination, and Close hides the
 * panel again. A slot shows its planet's name, goods and distance from the ship only once that
 * planet is discovered; otherwise the slot is masked and its button disabled. setWaitPoint hands
 * the chosen destination to the radar and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class Navigation : MonoBehaviour
{
    // Singleton instance of this class.
    public static Navigation instance;
    
    public bool opened = false;

    // GameObject representing the radar in the ship
    public GameObject radar;

    // Array to hold the possible destinations
    public GameObject[] destinations;

    public void Awake()
    {
        // The first instance survives scene changes, and any later copy destroys its own
        // GameObject.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // The panel starts hidden, and because Update only runs on active objects, the N key can
        // close the panel but never open it.
        gameObject.SetActive(false);
    }

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.N))
        {
            Close();
        }
    }

    /// <summary>
    /// Method to open the navigation UI
    /// </summary>
    public void Open()
    {
        GameManager.instance.PauseGame();
        gameObject.SetActive(true);
        showDestinations();
        opened = true;
    }

    public void Close()
    {
        // While the ship is landed, the game stays paused after closing.
        if (!GameManager.instance.ship.landed) {
            GameManager.instance.ContinueGame();
        }
        gameObject.SetActive(false);
        opened = false;
    }

    public void setWaitPoint(int index)
    {
        // The index follows the same order as showDestinations, where index 0 fills slot Planet1.
        radar.GetComponent<Radar>().destination = destinations[index];
        Close();
    }

    private void showDestinations()
    {
        // Destination i fills the slot named Planet(i+1); for example, index 2 writes to
        // Navigation/Planet3.
        for (var i = 0; i < destinations.Length; i++)
        {
            var destination = destinations[i];
            var planet = destination.GetComponent<Planet>();
            if (planet.discovered)
            {
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Name").GetComponent<Text>().text = planet.planetName;
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Text").GetComponent<Text>().text = "Deals in " + planet.firstSelling.ToLower() + ", " + planet.secondSelling.ToLower() + " and " + planet.thirdSelling.ToLower() + ".";
                // Distance is measured from the player's ship, rounded to a whole number.
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Distance").GetComponent<Text>().text = "Distance: " + Math.Round(Vector2.Distance(destination.transform.position, GameManager.instance.ship.transform.position));
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Image").GetComponent<Image>().color = new Color(255f, 255f, 255f, 255f);
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Button").GetComponent<Button>().interactable = true;
            }
            else
            {
                // Undiscovered planets hide their details, show a black image and cannot be
                // chosen.
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Name").GetComponent<Text>().text = "???";
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Text").GetComponent<Text>().text = "? ? ?";
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Distance").GetComponent<Text>().text = "Location unknown...";
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Image").GetComponent<Image>().color = new Color(0f, 0f, 0f, 255f);
                GameObject.Find("Navigation/Planet" + (i + 1).ToString() + "/Button").GetComponent<Button>().interactable = false;

            }
        }
    }
}
