/*
 * Runs the planet trading screen. Show fills three cargo buy slots from the planet's stock and the
 * market's demand, then updateAvailable and updateUpgrades show only cargo still in stock and
 * upgrades whose requirements are all purchased. Buy and sell handlers move money, cargo and
 * planet stock through GameManager.instance, then refresh this screen and FlightInterface.
 * availableUpgrades links the upgrade buttons to BuyFirstUpgrade, BuySecondUpgrade and
 * BuyThirdUpgrade, so updateUpgrades must rebuild it before those run. Refuel, BuyBullets and
 * Repair spend money on the ship's fuel, ammunition and health.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps one live instance in the static field instance, assigned in Awake; every copy created
/// after it destroys itself.
/// </summary>
public class PlanetInterface : MonoBehaviour
{
    public static PlanetInterface instance;
    /// <summary>
    /// Planet that every buy, sell and refresh method reads and changes; Show assigns it, so those
    /// methods need Show to have run first.
    /// </summary>
    public Planet currentPlanet;
    Text planetName;
    /// <summary>
    /// button1 to button3 are the cargo slots and button4 to button6 the upgrade slots; they stay
    /// null until the first Show looks them up and are reused afterwards.
    /// </summary>
    GameObject button1;
    GameObject button2;
    GameObject button3;
    GameObject button4;
    GameObject button5;
    GameObject button6;
    Text button1Text;
    Text button2Text;
    Text button3Text;
    Text button4Text;
    Text button5Text;
    Text button6Text;
    /// <summary>
    /// Description texts exist only for the upgrade slots, which show an upgrade's description
    /// under its name and price.
    /// </summary>
    Text button4Description;
    Text button5Description;
    Text button6Description;
    Image button1Image;
    Image button2Image;
    Image button3Image;
    /// <summary>
    /// Refuel button; it is looked up lazily because GameObject.Find cannot see it while the
    /// interface is inactive.
    /// </summary>
    GameObject fuelButton;
    /// <summary>
    /// Keys of the upgrades currently offered, in the order of the planet's upgrade array; index 0,
    /// 1 and 2 feed button4, button5 and button6.
    /// </summary>
    List<string> availableUpgrades = new List<string>();

    /// <summary>
    /// Cargo icons picked by giveCargoSprite; matterSprite is also the fallback for unknown cargo
    /// names and unknown upgrade types.
    /// </summary>
    public Sprite matterSprite;
    public Sprite waterSprite;
    public Sprite floraSprite;
    public Sprite faunaSprite;
    public Sprite energySprite;
    public Sprite fungiSprite;
    public Sprite mineralsSprite;
    public Sprite weaponrySprite;
    public Sprite technologySprite;
    public Sprite wisdomSprite;

    // Mining and storage & capacity upgrades
    public Sprite mineralStorageSprite;
    public Sprite fungiStorageSprite;
    public Sprite faunaStorageSprite;
    public Sprite energyStorageSprite;
    public Sprite technologyStorageSprite;
    public Sprite weaponryStorageSprite;
    public Sprite wisdomStorageSprite;
    public Sprite superMiningSprite;
    public Sprite iceMiningSprite;
    public Sprite mineralMiningSprite;
    public Sprite extraFuelSprite;
    public Sprite cargoExpansionSprite;
    public Sprite ammoExpansionSprite;
    public Sprite extraHealthSprite;
    public Sprite extraSpeedSprite;

    void Awake()
    {
        // The first instance becomes the shared one and is kept across scene loads; any later copy
        // is destroyed so only one screen exists.
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }

        // Runs for every copy, so the screen starts hidden until Show activates it.
        gameObject.SetActive(false);        
    }

    void Start()
    {
        // Start runs only once the object is first active, which happens through Show;
        // updateFuelButton repeats this lookup in case it runs earlier.
        if (fuelButton == null)
        {
            fuelButton = GameObject.Find("/PlanetInterface/FuelButton");
        }
    }
      
    public void Show(Planet planet)
    {
        currentPlanet = planet;
        // Activation has to come before the lookups below, because GameObject.Find returns only
        // active objects.
        gameObject.SetActive(true);

        // Every cargo unit costs 100 before demand adjustment; BuyFirst, BuySecond and BuyThird
        // repeat the same rule, so prices shown here must stay in step with them.
        int basePrice = 100;
        
        // The button references are looked up once, while all are active, and reused on later visits.
        if (button1 == null)
        {
            button1 = GameObject.Find("/PlanetInterface/Group1/BuyButton1");
            button1Text = GameObject.Find("/PlanetInterface/Group1/BuyButton1/BuyButton1Text").GetComponent<Text>();
            button1Image = GameObject.Find("/PlanetInterface/Group1/BuyButton1/BuyButton1Image").GetComponent<Image>();
        }
        if (button2 == null)
        {
            button2 = GameObject.Find("/PlanetInterface/Group1/BuyButton2");
            button2Text = GameObject.Find("/PlanetInterface/Group1/BuyButton2/BuyButton2Text").GetComponent<Text>();
            button2Image = GameObject.Find("/PlanetInterface/Group1/BuyButton2/BuyButton2Image").GetComponent<Image>();
        }
        if (button3 == null)
        {
            button3 = GameObject.Find("/PlanetInterface/Group1/BuyButton3");
            button3Text = GameObject.Find("/PlanetInterface/Group1/BuyButton3/BuyButton3Text").GetComponent<Text>();
            button3Image = GameObject.Find("/PlanetInterface/Group1/BuyButton3/BuyButton3Image").GetComponent<Image>();
        }
        if (button4 == null)
        {
            // taking the buttons from upgrade container
            button4 = GameObject.Find("/PlanetInterface/Group2/BuyButton4");
            button4Text = GameObject.Find("/PlanetInterface/Group2/BuyButton4/BuyButton4Text").GetComponent<Text>();
            button4Description = GameObject.Find("/PlanetInterface/Group2/BuyButton4/BuyButton4Description").GetComponent<Text>();
        }
        if (button5 == null)
        {
            button5 = GameObject.Find("/PlanetInterface/Group2/BuyButton5");
            button5Text = GameObject.Find("/PlanetInterface/Group2/BuyButton5/BuyButton5Text").GetComponent<Text>();
            button5Description = GameObject.Find("/PlanetInterface/Group2/BuyButton5/BuyButton5Description").GetComponent<Text>();
        }
        if (button6 == null)
        {
            button6 = GameObject.Find("/PlanetInterface/Group2/BuyButton6");
            button6Text = GameObject.Find("/PlanetInterface/Group2/BuyButton6/BuyButton6Text").GetComponent<Text>();
            button6Description = GameObject.Find("/PlanetInterface/Group2/BuyButton6/BuyButton6Description").GetComponent<Text>();
        }

        // Looked up on every call, unlike the cached buttons.
        planetName = GameObject.Find("/PlanetInterface/PlanetName").GetComponent<Text>();
        planetName.text = currentPlanet.planetName;

        // first button 
        int newPrice = basePrice;
        // market maps "High" and "Low" to a cargo name. If market["High"] is "Water" and this slot
        // sells Water, the price is 100 + 15 = 115. If the slot sells the "Low" cargo it is 85,
        // and any other cargo stays at 100.
        if(currentPlanet.firstSelling == GameManager.instance.market["High"]){ // If cargo has high demand
            newPrice += 15;
        } else if(currentPlanet.firstSelling == GameManager.instance.market["Low"]){  // if cargo has low demand
            newPrice -= 15;
        }

        // Label reads like "Water (115)".
        button1Text.text = currentPlanet.firstSelling + " (" + newPrice.ToString() + ")";

        button1Image.sprite = giveCargoSprite(currentPlanet.firstSelling);
        
        // second button 
        newPrice = basePrice;
        if(currentPlanet.secondSelling == GameManager.instance.market["High"]){ // If cargo has high demand
            newPrice += 15;
        } else if(currentPlanet.secondSelling == GameManager.instance.market["Low"]){  // if cargo has low demand
            newPrice -= 15;
        }

        button2Text.text = currentPlanet.secondSelling + " (" + newPrice.ToString() + ")";

        button2Image.sprite = giveCargoSprite(currentPlanet.secondSelling);
        
        // third button 
        newPrice = basePrice;
        if(currentPlanet.thirdSelling == GameManager.instance.market["High"]){ // If cargo has high demand
            newPrice += 15;
        } else if(currentPlanet.thirdSelling == GameManager.instance.market["Low"]){  // if cargo has low demand
            newPrice -= 15;
        }

        button3Text.text = currentPlanet.thirdSelling + " (" + newPrice.ToString() + ")";
        button3Image.sprite = giveCargoSprite(currentPlanet.thirdSelling);

        // updateAvailable hides slots with no stock, and updateUpgrades rebuilds availableUpgrades
        // so the upgrade buttons match this planet.
        updateAvailable();
        updateUpgrades();
            
    }

    /// <summary>
    /// Hides each cargo slot whose planet stock is zero and shows the remaining count for the
    /// others. Buy and sell methods call it after every change.
    /// </summary>
    public void updateAvailable(){
        if(currentPlanet.firstSellingCount == 0){
            button1.SetActive(false);
        } else {
            button1.SetActive(true);
            // The count text is found only after its button is activated, since GameObject.Find
            // would not reach it under an inactive button.
            GameObject.Find("/PlanetInterface/Group1/BuyButton1/Count/BuyButton1Count").GetComponent<Text>().text = currentPlanet.firstSellingCount.ToString();
        }

        if(currentPlanet.secondSellingCount == 0){
            button2.SetActive(false);
        }else {
            button2.SetActive(true);
            GameObject.Find("/PlanetInterface/Group1/BuyButton2/Count/BuyButton2Count").GetComponent<Text>().text = currentPlanet.secondSellingCount.ToString();
        }

        if(currentPlanet.thirdSellingCount == 0){
            button3.SetActive(false);
        }else {
            button3.SetActive(true);
            GameObject.Find("/PlanetInterface/Group1/BuyButton3/Count/BuyButton3Count").GetComponent<Text>().text = currentPlanet.thirdSellingCount.ToString();
        }
    }

    /// <summary>
    /// Shows the refuel button with its price, or hides it when price is zero or below; callers
    /// pass 0 when the tank is full.
    /// </summary>
    public void updateFuelButton(double price){
        if (fuelButton == null){
            fuelButton = GameObject.Find("/PlanetInterface/FuelButton");
        }
        if(price <= 0){
            fuelButton.SetActive(false);
        }else {
            fuelButton.SetActive(true);
            // Found by object name rather than by path, and only once the button is active, so the
            // lookup can succeed.
            GameObject.Find("FuelButtonText").GetComponent<Text>().text = "Refuel ($" + price.ToString() + ")";
        }
    }

    // Checking what upgrades are available for this planet(check with the requirements).
    public void updateUpgrades(){
        // Cleared first so keys offered on a previous planet or before a purchase do not linger.
        availableUpgrades.Clear();
            
        // An upgrade with no requirements is always offered. Otherwise every required key must be
        // purchased. For upgrades ["a","b"], where "b" requires unpurchased "a", only "a" is
        // offered.
        foreach(string availableUpgrade in currentPlanet.upgrades){             
            if(GameManager.instance.upgrades[availableUpgrade].requires.Count == 0){
                availableUpgrades.Add(availableUpgrade);
            } else {
                bool pass = true;
                foreach(string req in GameManager.instance.upgrades[availableUpgrade].requires){
                    if(!GameManager.instance.upgrades[req].purchased){
                        pass = false;
                        // The first unpurchased requirement is enough to reject the upgrade.
                        break;
                    }
                }
                        
                if(pass){
                    availableUpgrades.Add(availableUpgrade);   
                }
            }
        }

        // Updating the three upgrade buttons with 3 of the available upgrades for this planet
        if(availableUpgrades.Count > 0){
            Upgrade firstUpgrade = GameManager.instance.upgrades[availableUpgrades[0]];
            button4.SetActive(true);
            button4Text.text = firstUpgrade.name + " ($" + firstUpgrade.price.ToString() + ")";
            button4Description.text = firstUpgrade.description;
            // The image lookup follows SetActive(true) for the same reason as the count texts in
            // updateAvailable.
            GameObject.Find("/PlanetInterface/Group2/BuyButton4/BuyButton4Image").GetComponent<Image>().sprite = giveUpgradeSprite(firstUpgrade.imageType);
        }else{
            button4.SetActive(false);
        }

        if(availableUpgrades.Count > 1){
            Upgrade secondUpgrade = GameManager.instance.upgrades[availableUpgrades[1]];
            button5.SetActive(true);
            button5Text.text = secondUpgrade.name + " ($" + secondUpgrade.price.ToString() + ")";
            button5Description.text = secondUpgrade.description;
            GameObject.Find("/PlanetInterface/Group2/BuyButton5/BuyButton5Image").GetComponent<Image>().sprite = giveUpgradeSprite(secondUpgrade.imageType);   
        } else {
            button5.SetActive(false);
        }

        if(availableUpgrades.Count > 2){
            Upgrade thirdUpgrade = GameManager.instance.upgrades[availableUpgrades[2]];
            button6.SetActive(true);
            button6Text.text = thirdUpgrade.name + " ($" + thirdUpgrade.price.ToString() + ")";
            button6Description.text = thirdUpgrade.description;
            GameObject.Find("/PlanetInterface/Group2/BuyButton6/BuyButton6Image").GetComponent<Image>().sprite = giveUpgradeSprite(thirdUpgrade.imageType);
        }else{
            button6.SetActive(false);
        }

    }
        
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns false while the cargo hold is full. Matter, Water and Flora need nothing else. Each
    /// other cargo needs its matching "&lt;name&gt;Cargo" upgrade purchased.
    /// </summary>
    bool canBuyCargo(string cargo){
        // Deciding if the cargo can be bought with the current ship
        if(GameManager.instance.cargoFull){
            return false;
        }

        if (cargo == "Matter" || cargo == "Water" || cargo == "Flora" ){
            return true;
        }

        if (cargo == "Fauna" && GameManager.instance.upgrades["faunaCargo"].purchased){ 
            return true;
        } else if (cargo == "Fungi" && GameManager.instance.upgrades["fungiCargo"].purchased){
            return true;
        } else if (cargo == "Energy" && GameManager.instance.upgrades["energyCargo"].purchased){ 
            return true;
        } else if (cargo == "Minerals" && GameManager.instance.upgrades["mineralsCargo"].purchased){
            return true;
        } else if (cargo == "Technology" && GameManager.instance.upgrades["technologyCargo"].purchased){ 
            return true;
        } else if (cargo == "Weaponry" && GameManager.instance.upgrades["weaponryCargo"].purchased){ 
            return true;
        } else if (cargo == "Wisdom" && GameManager.instance.upgrades["wisdomCargo"].purchased){
            return true;
        }
            
        // Any cargo name not listed above cannot be bought.
        return false;
    }

    /// <summary>
    /// Buys one unit from the first slot at the same price Show displays. It needs the ship to be
    /// able to carry the cargo, enough money and stock above zero.
    /// </summary>
    public void BuyFirst(){         
        // Checking if the cargo can be purchased with fulfilling all requirements
        if(canBuyCargo(currentPlanet.firstSelling)){
            int basePrice = 100;

            // Price for the cargo base on its state (High adds to the base, Low substracts from it)
            int finalPrice = basePrice;
            if(currentPlanet.firstSelling == GameManager.instance.market["High"]){ // If cargo has high demand
                finalPrice += 15;
            } else if(currentPlanet.firstSelling == GameManager.instance.market["Low"]){  // if cargo has low demand
                finalPrice -= 15;
            }
            
            // Example: with money 110 and a "High" cargo priced at 115, nothing is bought and
            // money stays 110.
            if(GameManager.instance.money >= finalPrice && currentPlanet.firstSellingCount > 0){
                GameManager.instance.money -= finalPrice;
                currentPlanet.firstSellingCount--;

                // The cargo name must already be a key in GameManager.instance.cargo, because the
                // indexer reads the old count before incrementing it.
                GameManager.instance.cargo[currentPlanet.firstSelling]++;

                FlightInterface.instance.updateCargo();
                FlightInterface.instance.updatePrices();
                // Refreshes the slot, which hides it if this purchase took the last unit.
                updateAvailable();
            }
            // Runs whenever the cargo is carriable, even if money or stock blocked the purchase.
            GameManager.instance.checkCargo();
        }
    }
    
    /// <summary>
    /// Same steps as BuyFirst, applied to the second slot's cargo and stock.
    /// </summary>
    public void BuySecond(){
        if(canBuyCargo(currentPlanet.secondSelling)){
            int basePrice = 100;
            int finalPrice = basePrice;
            if(currentPlanet.secondSelling == GameManager.instance.market["High"]){
                finalPrice += 15;
            } else if(currentPlanet.secondSelling == GameManager.instance.market["Low"]){
                finalPrice -= 15;
            }

            if(GameManager.instance.money >= finalPrice && currentPlanet.secondSellingCount > 0){
                GameManager.instance.money -= finalPrice;
                currentPlanet.secondSellingCount--;

                GameManager.instance.cargo[currentPlanet.secondSelling]++;
            
                FlightInterface.instance.updateCargo();
                FlightInterface.instance.updatePrices();
                updateAvailable();
            }
            GameManager.instance.checkCargo();
        }
    }

    /// <summary>
    /// Same steps as BuyFirst, applied to the third slot's cargo and stock.
    /// </summary>
    public void BuyThird(){
        if(canBuyCargo(currentPlanet.thirdSelling)){
            int basePrice = 100;
            int finalPrice = basePrice;
            if(currentPlanet.thirdSelling == GameManager.instance.market["High"]){
                finalPrice += 15;
            } else if(currentPlanet.thirdSelling == GameManager.instance.market["Low"]){
                finalPrice -= 15;
            }

            if(GameManager.instance.money >= finalPrice && currentPlanet.thirdSellingCount > 0){
                GameManager.instance.money -= finalPrice;
                currentPlanet.thirdSellingCount--;

                GameManager.instance.cargo[currentPlanet.thirdSelling]++;
            
                FlightInterface.instance.updateCargo();
                FlightInterface.instance.updatePrices();
                updateAvailable();
            }
            GameManager.instance.checkCargo();
        }
    }
        
    public void BuyFirstUpgrade(){ 
        // Relies on availableUpgrades having at least one entry; button4 is active only when
        // updateUpgrades found one.
        Upgrade thisUpgrade = GameManager.instance.upgrades[availableUpgrades[0]];
        BuyUpgrade(thisUpgrade);
    }

    public void BuySecondUpgrade(){ 
        // Needs a second entry, which button5 being visible implies.
        Upgrade thisUpgrade = GameManager.instance.upgrades[availableUpgrades[1]];
        BuyUpgrade(thisUpgrade);
    }
        
    public void BuyThirdUpgrade(){ 
        // Needs a third entry, which button6 being visible implies.
        Upgrade thisUpgrade = GameManager.instance.upgrades[availableUpgrades[2]];
        BuyUpgrade(thisUpgrade);
    }
        
    void BuyUpgrade(Upgrade thisUpgrade){  
        // Without enough money nothing changes and no screen is refreshed.
        if(GameManager.instance.money >= thisUpgrade.price){
            GameManager.instance.money -= thisUpgrade.price;
            thisUpgrade.purchased = true;
            thisUpgrade.count++;
            // Stores the changed upgrade back under its key so later lookups see purchased and
            // count.
            GameManager.instance.upgrades[thisUpgrade.key] = thisUpgrade;
                
            FlightInterface.instance.updateCargo();
                
            // Removing the purchased upgrade from being chosen again
            List<string> temp = currentPlanet.upgrades.ToList();
            temp.Remove(thisUpgrade.key);
            currentPlanet.upgrades = temp.ToArray();
                
            GameManager.instance.NewUpgrade();
            // Runs after the purchase is recorded, so upgrades that required this one can now pass
            // the requirement check and appear.
            updateUpgrades();
                
            // fuel price update
            double price = Math.Round(GameManager.instance.ship.maxFuel - GameManager.instance.ship.fuel) * 3;
            if (GameManager.instance.ship.fuel == GameManager.instance.ship.maxFuel){
                updateFuelButton(0);
            }else {
                updateFuelButton(price);
            }

            // extra health upgrade, increases health by two additionally
            if(thisUpgrade.key == "extraHealth"){
                GameManager.instance.ship.health += 2;
            }
            FlightInterface.instance.updateCargo();
            GameManager.instance.checkCargo();
            FlightInterface.instance.updateHealth();
            // Refreshes health and ammunition displays in case the upgrade changed those values.
            FlightInterface.instance.updateBullets(GameManager.instance.ship.bullets, GameManager.instance.ship.maxBullets);
        }
    }

    // cargo & upgrade images pair
    Sprite giveCargoSprite(string cargo){
        if (cargo == "Matter"){
            return matterSprite;
        } else if (cargo == "Water"){
            return waterSprite;
        } else if (cargo == "Flora"){
            return floraSprite;
        } else if (cargo == "Fauna"){
            return faunaSprite;
        } else if (cargo == "Energy"){
            return energySprite;
        } else if (cargo == "Fungi"){
            return fungiSprite;
        } else if (cargo == "Minerals"){
            return mineralsSprite;
        } else if (cargo == "Weaponry"){
            return weaponrySprite;
        } else if (cargo == "Technology"){
            return technologySprite;
        } else if (cargo == "Wisdom"){
            return wisdomSprite;
        }
        // Unknown cargo names fall back to the Matter icon.
        return matterSprite;            
    }

    Sprite giveUpgradeSprite(string upgrade){
        if(upgrade == "mineralStorage"){
            return mineralStorageSprite;
        } else if(upgrade == "fungiStorage"){
            return fungiStorageSprite;
        } else if(upgrade == "faunaStorage"){
            return faunaStorageSprite;
        } else if(upgrade == "energyStorage"){
            return energyStorageSprite;
        } else if(upgrade == "technologyStorage"){
            return technologyStorageSprite;
        } else if(upgrade == "weaponryStorage"){
            return weaponryStorageSprite;
        } else if(upgrade == "wisdomStorage"){
            return wisdomStorageSprite;
        } else if(upgrade == "superMining"){
            return superMiningSprite;
        } else if(upgrade == "iceMining"){
            return iceMiningSprite;
        } else if(upgrade == "mineralMining"){
            return mineralMiningSprite;
        } else if(upgrade == "extraFuel" || upgrade == "fuelConsumption"){
            return extraFuelSprite;
        } else if(upgrade == "cargoExpansion"){
            return cargoExpansionSprite;
        } else if(upgrade == "ammoExpansion"){
            return ammoExpansionSprite;
        } else if(upgrade == "extraHealth"){
            return extraHealthSprite;
        } else if(upgrade == "extraSpeed"){
            return extraSpeedSprite;
        }
        // Unknown upgrade types fall back to the Matter cargo icon.
        return matterSprite;
    }

    // Selling one unit of a cargo if the ship carries it, then returning it to the planet's stock
    public void sellMatter(){     
        // Sells one unit of Matter at the price calculatePrices gives for this planet. The unit
        // goes back into the planet's stock through cargoRecycle. Nothing happens when the ship
        // carries none.
        if(GameManager.instance.cargo["Matter"] > 0){
            // The price is read afresh for every unit, so selling several units one by one uses
            // whatever calculatePrices returns each time.
            GameManager.instance.money += currentPlanet.calculatePrices()["Matter"];
            GameManager.instance.cargo["Matter"]--;
            // Puts the unit back into any slot of this planet that sells Matter, so it can be
            // bought again.
            cargoRecycle("Matter");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            // Refreshes the buy slots, since recycling can bring a hidden slot back from zero
            // stock.
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllMatter(){
        // Ends because each sellMatter call lowers the count by one while it is above zero.
        while(GameManager.instance.cargo["Matter"] > 0){
            sellMatter();
        }
    }

    public void sellWater(){     
        // Same steps as sellMatter, applied to Water.
        if(GameManager.instance.cargo["Water"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Water"];
            GameManager.instance.cargo["Water"]--;
            cargoRecycle("Water");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllWater(){
        // Repeats sellWater until none is left.
        while(GameManager.instance.cargo["Water"] > 0){
            sellWater();
        }
    }

    public void sellFlora(){     
        // Same steps as sellMatter, applied to Flora.
        if(GameManager.instance.cargo["Flora"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Flora"];
            GameManager.instance.cargo["Flora"]--;
            cargoRecycle("Flora");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllFlora(){
        // Repeats sellFlora until none is left.
        while(GameManager.instance.cargo["Flora"] > 0){
            sellFlora();
        }
    }

    public void sellMinerals(){     
        // Same steps as sellMatter, applied to Minerals.
        if(GameManager.instance.cargo["Minerals"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Minerals"];
            GameManager.instance.cargo["Minerals"]--;
            cargoRecycle("Minerals");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllMinerals(){
        // Repeats sellMinerals until none is left.
        while(GameManager.instance.cargo["Minerals"] > 0){
            sellMinerals();
        }
    }

    public void sellFungi(){     
        // Same steps as sellMatter, applied to Fungi.
        if(GameManager.instance.cargo["Fungi"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Fungi"];
            GameManager.instance.cargo["Fungi"]--;
            cargoRecycle("Fungi");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllFungi(){
        // Repeats sellFungi until none is left.
        while(GameManager.instance.cargo["Fungi"] > 0){
            sellFungi();
        }
    }

    public void sellFauna(){     
        // Same steps as sellMatter, applied to Fauna.
        if(GameManager.instance.cargo["Fauna"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Fauna"];
            GameManager.instance.cargo["Fauna"]--;
            cargoRecycle("Fauna");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllFauna(){
        // Repeats sellFauna until none is left.
        while(GameManager.instance.cargo["Fauna"] > 0){
            sellFauna();
        }
    }

    public void sellEnergy(){     
        // Same steps as sellMatter, applied to Energy.
        if(GameManager.instance.cargo["Energy"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Energy"];
            GameManager.instance.cargo["Energy"]--;
            cargoRecycle("Energy");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllEnergy(){
        // Repeats sellEnergy until none is left.
        while(GameManager.instance.cargo["Energy"] > 0){
            sellEnergy();
        }
    }

    public void sellTechnology(){     
        // Same steps as sellMatter, applied to Technology.
        if(GameManager.instance.cargo["Technology"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Technology"];
            GameManager.instance.cargo["Technology"]--;
            cargoRecycle("Technology");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllTechnology(){
        // Repeats sellTechnology until none is left.
        while(GameManager.instance.cargo["Technology"] > 0){
            sellTechnology();
        }
    }

    public void sellWeaponry(){     
        // Same steps as sellMatter, applied to Weaponry.
        if(GameManager.instance.cargo["Weaponry"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Weaponry"];
            GameManager.instance.cargo["Weaponry"]--;
            cargoRecycle("Weaponry");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllWeaponry(){
        // Repeats sellWeaponry until none is left.
        while(GameManager.instance.cargo["Weaponry"] > 0){
            sellWeaponry();
        }
    }

    public void sellWisdom(){     
        // Same steps as sellMatter, applied to Wisdom.
        if(GameManager.instance.cargo["Wisdom"] > 0){
            GameManager.instance.money += currentPlanet.calculatePrices()["Wisdom"];
            GameManager.instance.cargo["Wisdom"]--;
            cargoRecycle("Wisdom");
            FlightInterface.instance.updatePrices();

            FlightInterface.instance.updateCargo();
            updateAvailable();
            GameManager.instance.checkCargo();
        }
    }

    public void sellAllWisdom(){
        // Repeats sellWisdom until none is left.
        while(GameManager.instance.cargo["Wisdom"] > 0){
            sellWisdom();
        }
    }

    /// <summary>
    /// The three checks are independent, so a cargo listed in two slots raises both counts. A cargo
    /// the planet does not sell changes nothing.
    /// </summary>
    public void cargoRecycle(string cargo){
        if(currentPlanet.firstSelling == cargo){
            currentPlanet.firstSellingCount ++;
        }
        if(currentPlanet.secondSelling == cargo){
            currentPlanet.secondSellingCount ++;
        }
        if(currentPlanet.thirdSelling == cargo){
            currentPlanet.thirdSellingCount ++;
        }
    }

    // Deciding if the player has enough money for refueling 
    public void Refuel(){  
        // Fuel costs 3 per missing unit, rounded to whole units. Example: maxFuel 100 and fuel
        // 62.4 cost 38 * 3 = 114.
        double price = Math.Round(GameManager.instance.ship.maxFuel - GameManager.instance.ship.fuel) * 3;

        // With money 200 and price 114 the tank is filled and 86 money remains.
        if(price <= GameManager.instance.money){
            GameManager.instance.ship.fuel = GameManager.instance.ship.maxFuel;
            GameManager.instance.money -= (int)price;
            updateFuelButton(0);
        } else {
            //Adding as much fuel as possible with the current amount of money
            GameManager.instance.ship.fuel += (GameManager.instance.money / 3);
            GameManager.instance.money = 0;
            updateFuelButton(0);
        }
        
        FlightInterface.instance.updateCargo();
        // The fuel display receives the fuel value rounded to a whole number.
        FlightInterface.instance.updateFuel(Math.Round(GameManager.instance.ship.fuel));
    }

    // Deciding if the player has enough money for buying bullets 
    public void BuyBullets(){  
        // Bullets come in packs of 20 for 50. Nothing happens when the ship is already at
        // maxBullets.
        if(GameManager.instance.ship.bullets < GameManager.instance.ship.maxBullets){
            // The check above needs money for the cheaper of a full pack or the missing bullets'
            // share of one. Example: maxBullets 100 and bullets 90 leave 10 missing, so min(50, 50
            // * 10 / 20) = 25 is needed.
            double basePrice = 50;
            
            // Enough money for a full pack, or for the bullets that the ship still lacks
            if(Math.Min(basePrice, basePrice * (GameManager.instance.ship.maxBullets - GameManager.instance.ship.bullets) / 20) <= GameManager.instance.money){
                // Adding constant amount of bullets and decreasing the current money
                if(GameManager.instance.ship.bullets <= (GameManager.instance.ship.maxBullets - 20)){
                    // At least 20 are missing, so a whole pack is added for the full 50.
                    GameManager.instance.ship.bullets += 20;
                    GameManager.instance.money -= (int)basePrice;
                } else { 
                    float count = (GameManager.instance.ship.maxBullets - GameManager.instance.ship.bullets) / 20f;
                    // Fewer than 20 missing are priced by share. For 10 missing, count is 0.5 and
                    // the cost is Math.Round(25) = 25, after which bullets are set to maxBullets.
                    GameManager.instance.money -= (int)Math.Round(50 * count);
                    GameManager.instance.ship.bullets = GameManager.instance.ship.maxBullets;
                }
            } else { 
                // Adding as much bullets as possible with the current amount of money
                float count = (float)(GameManager.instance.money / basePrice);
                // Money buys a share of one pack. Example: money 30 gives count 0.6, which adds
                // Math.Round(12) = 12 bullets, and money drops to zero.
                GameManager.instance.ship.bullets += (int)Math.Round(20 * count);
                GameManager.instance.money = 0;
            }
            
            FlightInterface.instance.updateCargo();
            FlightInterface.instance.updateBullets(GameManager.instance.ship.bullets, GameManager.instance.ship.maxBullets);
        }
    }

    // Deciding if the player has enough money for repairing 
    public void Repair(){ 
        // Each call restores one health point for 75, and only while health is below maxHealth.
        if(GameManager.instance.ship.health < GameManager.instance.ship.maxHealth){
            // With less than 75 money nothing changes and no display is refreshed.
            if(GameManager.instance.money >= 75){
                GameManager.instance.ship.health++;
                GameManager.instance.money -= 75;
                FlightInterface.instance.updateHealth();
                FlightInterface.instance.updateCargo();
            }
        }
    }
}
