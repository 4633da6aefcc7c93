// The `cards` scene: the mobile app's services as in `chopper` (the tree chopper is there but
// inactive) with the higher-or-lower card game playing and its bonus item; the executives' stock
// that the bonus and the falling items fill; the falling-items manager with its item prefabs; and
// the Player and a Bullet that touch them.
using UnityEngine;
using static Start.SceneBuilder;

namespace Start
{
    public static class CardsScene
    {
        /// <summary>
        /// Build lays down the whole chopper app first, with its chopper switched off, and then
        /// adds the stock HUD, the executives, the card game and the falling-items field. The cards
        /// scene therefore shares the save, ad, sound, option and main-controller objects that
        /// ChopperScene creates.
        /// </summary>
        public static void Build()
        {
            // Passing false leaves the TreeChopper object inactive. The chopper manager that Build
            // returns is not needed here.
            ChopperScene.Build(false);

            // ManagerHUD gets three stock labels, one each for food, drink and entertainment, and
            // they start with empty text.
            GameObject hud = Obj("ManagerHUD");
            Add<ManagerHUD>(hud, "m_foodLabel", Label("FoodStockLabel", hud, ""), "m_drinkLabel", Label("DrinkStockLabel", hud, ""),
                "m_entertainmentLabel", Label("EntertainmentStockLabel", hud, ""));
            // The ExecutiveManager object is set up through the same SpaceScene helper that the
            // space scene uses.
            SpaceScene.Executives(Obj("ExecutiveManager"));

            GameObject cardsObject = Obj("Cards");
            // The card game gets its own NBInput, as the tree chopper does on its object.
            Add<NBInput>(cardsObject);
            GameObject startRoot = Obj("CardStartRoot", cardsObject);
            Label("CardTitle", startRoot, "Higher or Lower?");
            UILabel plays = Label("CardPlaysLabel", startRoot, "");
            GameObject gamePlayRoot = Obj("CardGamePlayRoot", cardsObject);
            UILabel card = Label("CardLabel", gamePlayRoot, "");
            UILabel score = Label("CardScoreLabel", gamePlayRoot, "0");
            // The bonus item starts inactive under the gameplay root. Its dropping-item script is
            // bound to the card manager, and the same component is handed back to that manager as
            // m_bonusPrefab.
            GameObject bonus = Obj("BonusItem", gamePlayRoot, false);
            Sprite("BonusSprite", bonus, "bonus_supplies");
            GameObject gameOverRoot = Obj("CardGameOverRoot", cardsObject);
            Label("CardGameOverLabel", gameOverRoot, "Game Over");
            UILabel finalScore = Label("CardFinalScoreLabel", gameOverRoot, "0");
            GameObject highScoreRoot = Obj("CardHighScoreRoot", cardsObject);
            UILabel highScoreTitle = Label("CardHighScoreTitle", highScoreRoot, "High Score");
            UILabel highScore = Label("CardHighScoreLabel", highScoreRoot, "0");
            UILabel food = Label("CardFoodLabel", gamePlayRoot, "0");
            UILabel drink = Label("CardDrinkLabel", gamePlayRoot, "0");
            UILabel fun = Label("CardEntertainmentLabel", gamePlayRoot, "0");

            // The card manager is created before the bonus item's script so that the item can
            // point at it through m_minigameManager. The manager's own fields are set only
            // afterwards, because m_bonusPrefab needs that item component to exist.
            TamagotchiHigherLowerManager cards = cardsObject.AddComponent<TamagotchiHigherLowerManager>();
            Set(bonus.AddComponent<TamagotchiMinigame_DroppingItem>(), "m_minigameManager", cards,
                "itemType", TamagotchiMinigame_DroppingItem.ItemType.RandomSupplys);
            // The running score label and the game-over score label are both placed in
            // m_scoreLabel. m_RightWidget is a fresh CardOptions tween rather than the chopper's
            // options widget. Reward rounds are given the bounds 3 and 5.
            Set(cards, "m_minigameType", TamagotchiMinigameBase.MinigameType.HigherLower,
                "m_startRoot", startRoot, "m_gamePlayRoot", gamePlayRoot, "m_gameOverRoot", gameOverRoot,
                "m_scoreLabel", new[] { score, finalScore }, "m_highScoreRoot", highScoreRoot,
                "m_highScoreLabels", new[] { highScoreTitle }, "m_highScoreLabelVals", new[] { highScore },
                "m_foodLabel", food, "m_drinkLabel", drink, "m_entertainmentLabel", fun,
                "m_PlaysFieldBase", plays, "m_PlaysFieldTweener", Add<UIPlayTween>(plays.gameObject),
                "m_RightWidget", Add<UIPlayTween>(Obj("CardOptions", cardsObject)), "m_FPScounter", Label("CardFPSLabel", cardsObject, ""),
                "m_cardLabel", new[] { card }, "m_bonusPrefab", bonus.GetComponent<TamagotchiMinigame_DroppingItem>(),
                "m_minRewardRound", 3, "m_maxRewardRound", 5);

            // The falling items, the player that collects them and a bullet that shoots the enemy.
            GameObject field = Obj("DroppingField");
            // The player and the bullet each carry a 3D Collider, as every falling item does. This
            // lets Host's touch command reach them through the OnTriggerEnter path, which needs an
            // enabled collider of one kind on both sides.
            GameObject player = Obj("Player", field);
            player.tag = "Player";
            Add<Collider>(player);
            Sprite("PlayerShip", player, "ship");
            GameObject bullet = Obj("Bullet", field);
            bullet.tag = "Bullet";
            Add<Collider>(bullet);
            Sprite("BulletSprite", bullet, "bullet");
            // The bullet sits 8 units above the player: y is -16 against -24 inside the field.
            bullet.transform.localPosition = new Vector3(0f, -16f, 0f);
            player.transform.localPosition = new Vector3(0f, -24f, 0f);

            // Each entry of m_droppingItems is built by name from this nested settings type
            // through Make.
            System.Type dropping = typeof(TamagotchiDroppingItemManager.DroppingItem);
            // The field has four lanes across a 64-pixel screen width. Enemies have a 0.5
            // possibility, move sideways at a quarter of their forward speed, and keep the default
            // spawn type. Food, drink, entertainment and supplies each have possibility 1, spawn
            // OneEveryWave, and use frequencies 32, 40, 48 and 56. Supplies fall at twice the
            // forward speed of the others.
            Add<TamagotchiDroppingItemManager>(Obj("DroppingItems"), "m_numOfLanes", 4, "m_screenWidthPixel", 64, "m_player", player,
                "m_gamePlayRoot", field, "m_droppingItems", new[]
                {
                    Make(dropping, "droppingPrefab", Item("Enemy", TamagotchiMinigame_DroppingItem.ItemType.Enemy, cards), "droppingPossibility", 0.5f,
                        "m_droppingForwardSpeedMultiplier", 1f, "m_droppingSideSpeedMultiplier", 0.25f, "m_droppingFrequency", 24),
                    Make(dropping, "droppingPrefab", Item("Food", TamagotchiMinigame_DroppingItem.ItemType.Food, cards), "droppingPossibility", 1f,
                        "m_droppingForwardSpeedMultiplier", 1f, "m_droppingFrequency", 32, "m_spawnType", TamagotchiDroppingItemManager.ESpawnType.OneEveryWave),
                    Make(dropping, "droppingPrefab", Item("Drink", TamagotchiMinigame_DroppingItem.ItemType.Drink, cards), "droppingPossibility", 1f,
                        "m_droppingForwardSpeedMultiplier", 1f, "m_droppingFrequency", 40, "m_spawnType", TamagotchiDroppingItemManager.ESpawnType.OneEveryWave),
                    Make(dropping, "droppingPrefab", Item("Entertainment", TamagotchiMinigame_DroppingItem.ItemType.Entertainment, cards), "droppingPossibility", 1f,
                        "m_droppingForwardSpeedMultiplier", 1f, "m_droppingFrequency", 48, "m_spawnType", TamagotchiDroppingItemManager.ESpawnType.OneEveryWave),
                    Make(dropping, "droppingPrefab", Item("Supplies", TamagotchiMinigame_DroppingItem.ItemType.RandomSupplys, cards), "droppingPossibility", 1f,
                        "m_droppingForwardSpeedMultiplier", 2f, "m_droppingFrequency", 56, "m_spawnType", TamagotchiDroppingItemManager.ESpawnType.OneEveryWave),
                });
        }

        /// <summary>
        /// Item builds a falling-item prefab whose sprite name is the item name in lower case, so
        /// "Food" becomes "food". The prefab gets a Collider, a Rigidbody and a dropping-item
        /// script worth a Score of 10, bound to the given minigame; every call here passes the card
        /// manager.
        /// </summary>
        static GameObject Item(string name, TamagotchiMinigame_DroppingItem.ItemType type, TamagotchiMinigameBase minigame)
        {
            GameObject item = Prefab(name);
            Add<UISprite>(item, "mSpriteName", name.ToLowerInvariant());
            Add<Collider>(item);
            Add<Rigidbody>(item);
            Add<TamagotchiMinigame_DroppingItem>(item, "m_minigameManager", minigame, "itemType", type, "Score", 10f);
            return item;
        }
    }
}
