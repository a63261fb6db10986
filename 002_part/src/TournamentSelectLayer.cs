using System;
using System.Collections.Generic;
using UnityEngine;

public class TournamentSelectLayer : LayerBase
{
    public event OnClickAction onBack;
    public event OnClickActionWithTag onTournamentSelected;
    
    public UIToolkit fonts;
    public UIToolkit sprites;
    public UIToolkit sprites2;
    
    private UITextInstance coins;
    private UISprite coinsCoin;
    
    /// <summary>
    /// Count shown on one podium step, plus how far below the podium top it sits so the label
    /// follows the step's height.
    /// </summary>
    private class MedalDesc
    {
        public int count;
        public float verticalDisplace;
        
        public MedalDesc(int count, float verticalDisplace)
        {
            this.count = count;
            this.verticalDisplace = verticalDisplace;
        }
    }
    
    /// <summary>
    /// Price tag of one tournament: panel, lock, price text and coin, kept together so UpdateCoins
    /// can show or hide them as one.
    /// </summary>
    private class PriceLabel
    {
        public int tournamentType;
        
        private class UISpriteWithColor
        {
            public Color color;
            public UISprite sprite;
            
            /// <summary>
            /// Keeps the sprite's color from when it was added, so Hidden(false) can restore it.
            /// For the panel this is the 0.25-alpha color, which is set before AddChild.
            /// </summary>
            public UISpriteWithColor(UISprite sprite)
            {
                this.color = sprite.color;
                this.sprite = sprite;
            }
        }
        
        List<UISpriteWithColor> sprites = new List<UISpriteWithColor>();
        List<UITextInstance> texts = new List<UITextInstance>();
        
        public void AddChild(params UISprite[] sprite)
        {
            foreach (var s in sprite) {
                sprites.Add(new UISpriteWithColor(s));
            }
        }
        
        public void AddChild(params UITextInstance[] text)
        {
            texts.AddRange(text);
        }
        
        /// <summary>
        /// Hidden turns every part fully transparent. Shown, sprites get their stored colors back,
        /// but texts always become opaque white because their own colors are not stored.
        /// </summary>
        public void Hidden(bool hidden)
        {
            Color lineColor = Color.white;
            if (hidden) {
                lineColor.a = 0;
            }
            foreach (var spriteWithColor in sprites) {
                if (hidden) {
                    spriteWithColor.sprite.color = lineColor;
                } else {
                    spriteWithColor.sprite.color = spriteWithColor.color;
                }
            }
            foreach (var text in texts) {
                text.color = lineColor;
            }
        }
    }
    
    List<PriceLabel> priceLabels = new List<PriceLabel>();
    
    public void Init(UIToolkit fonts, UIToolkit sprites, UIToolkit sprites2, UIText futura14, UIText futura19)
    {
        this.sprites = sprites;
        this.fonts = fonts;
        this.sprites2 = sprites2;
        
        beginUpdates();
        
        float padding = 10;
        float topPadding = padding;
        
        var backArrow = UIZoomButton.create(sprites2, "back-arrow.png", "back-arrow.png");
        // Sits the arrow in the bottom-left corner with padding. The pixel values are divided by
        // UI.scaleFactor because pixelsFromTopLeft takes unscaled units.
        backArrow.pixelsFromTopLeft((int)((Screen.height - backArrow.height - padding) / UI.scaleFactor), (int)((padding) / UI.scaleFactor));
        backArrow.onTouchUpInside += (a) => { onBack(); };
        addChild(backArrow);
        
        var betweenButtonsPadding = 10f;
        // The button row's distance from the top scales with screen height.
        var tournamentsScaleFactor = Screen.height * 0.3390625f;
        var buttonsDisplacement = tournamentsScaleFactor + topPadding * UI.scaleFactor;
        
        var tournamentController = TournamentController.instance;
        
        int tournaments = 0;
        var values = Enum.GetValues(typeof(TournamentController.Tournaments));
        foreach (TournamentController.Tournaments i in values)
        {
            var path = TournamentController.TokenFilenameForTournament(i);
            Debug.Log("Tournament " + path);
            var zb = UIZoomButton.create(fonts, path, path, 0, 0, 3);
            Debug.Log("button " + zb);
            // Centres the row and assumes every token is as wide as this one. Example: screen
            // width 1024, three 200-wide buttons and 10 padding give a 620 row and a shift of 202.
            var shift = (Screen.width - (zb.width*values.Length + betweenButtonsPadding*(values.Length-1)))*0.5f;
            var v = shift + tournaments * (zb.width + betweenButtonsPadding);
            zb.pixelsFromTopLeft((int)(buttonsDisplacement / UI.scaleFactor), (int)(v / UI.scaleFactor));
            // Copied into a local so each button's handler keeps its own tournament value and not
            // the loop variable.
            var type = (int)i;
            zb.onTouchUpInside += (obj) => { onTournamentSelected(type); };
            addChild(zb);
            
            var podium = fonts.addSprite("podium.png");
            // localPosition.y is negated to get distance from the top.
            podium.pixelsFromTopLeft((int)((-backArrow.localPosition.y - backArrow.height) / UI.scaleFactor - betweenButtonsPadding),
                (int)((zb.localPosition.x - podium.width*0.5f) / UI.scaleFactor));
            addChild(podium);
            
            var medalLabel = fonts.addSprite("small-panel.png", 0, 0, 3);
            
            // The panel is drawn at 25% opacity. PriceLabel restores this color when the tag is
            // shown again.
            var lineColor = medalLabel.color;
            lineColor.a = 0.25f;
            medalLabel.color = (lineColor);
            
            // The panel's top edge sits at the button's vertical middle.
            float offset = -zb.localPosition.y - zb.height * 0.5f;
            medalLabel.pixelsFromTopLeft((int)(offset / UI.scaleFactor),
                (int)((zb.localPosition.x - zb.width * 0.5f) / UI.scaleFactor));
            addChild(medalLabel);
            float lineHeight = 2 * UI.scaleFactor;
            
            var lock2 = sprites2.addSprite("lock.png", 0, 0, 0);
            // Lock, price and coin run left to right, each centred vertically on the panel by
            // (panel height - item height) / 2. lineHeight serves as the horizontal gap.
            lock2.pixelsFromTopLeft((int)((-medalLabel.localPosition.y + (medalLabel.height - lock2.height)*0.5f)/UI.scaleFactor),
                (int)((medalLabel.localPosition.x + lineHeight) / UI.scaleFactor));
            addChild(lock2);
            
            var price = PlayerInventory.instance.priceForTournament(type);
            var price2 = futura14.addTextInstance(price.ToString(), 0, 0);
            price2.pixelsFromTopLeft((int)((-medalLabel.localPosition.y + (medalLabel.height - price2.height)*0.5f)/UI.scaleFactor),
                (int)((lock2.localPosition.x + lock2.width + lineHeight)/UI.scaleFactor));
            addChild(price2);
            
            var coin = sprites2.addSprite("coin.png", 0, 0, 0);
            var t = coin.scale;
            t.x = 0.5f;
            t.y = 0.5f;
            coin.scale = t;
            coin.pixelsFromTopLeft((int)((-medalLabel.localPosition.y + (medalLabel.height - coin.height)*0.5f)/UI.scaleFactor),
                (int)((price2.localPosition.x + price2.width + 2*lineHeight)/UI.scaleFactor));
            addChild(coin);
            
            // Registered so UpdateCoins can hide the tag once the tournament is owned.
            var pl = new PriceLabel();
            pl.tournamentType = type;
            pl.AddChild(medalLabel, lock2, coin);
            pl.AddChild(price2);
            priceLabels.Add(pl);
            
            var x = podium.localPosition.x;
            var y = -podium.localPosition.y;
            // The podium is split into three equal columns, one per medal.
            var windowSize = podium.width/3.0f;
            
            var scoreModel = tournamentController.scoreForTournament(type);
            var verticalPaddingMedals = 6 * UI.scaleFactor;
            var verticalPaddingSide = 5 * UI.scaleFactor;
            // The order fixes the columns: silver left, gold centre, bronze right. Gold sits
            // highest. Example: with scaleFactor 2, silver is 12 px and bronze 24 px below gold.
            var v4 = new MedalDesc[] { new MedalDesc(scoreModel.silver, verticalPaddingMedals), new MedalDesc(scoreModel.gold, 0), new MedalDesc(scoreModel.bronze, 2*verticalPaddingMedals) };
            
            int i2 = 0;
            foreach (var medal in v4)
            {
                var medalIndicator = futura14.addTextInstance(medal.count.ToString(), 0, 0);
                medalIndicator.pixelsFromTopLeft((int)((y + medal.verticalDisplace - medalIndicator.height - verticalPaddingSide)/UI.scaleFactor),
                    (int)((x + i2*windowSize + (windowSize-medalIndicator.width)*0.5f)/UI.scaleFactor));
                addChild(medalIndicator);
                i2++;
            }
            
            tournaments++;
        }
        
        coins = futura19.addTextInstance(PlayerSettings.instance.Model.coins.ToString(), 0, 0);
        coins.pixelsFromTopLeft(10, 10);
        addChild(coins);
        
        coinsCoin = sprites2.addSprite("coin.png", 0, 0);
        coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y + (coins.height - coinsCoin.height)*0.5f)/UI.scaleFactor),
            (int)((coins.localPosition.x + coins.width + 10*UI.scaleFactor)/UI.scaleFactor));
        addChild(coinsCoin);
        
        endUpdates();
        
        // Runs after endUpdates so owned tournaments start with their price tags hidden.
        UpdateCoins();
    }
    
    /// <summary>
    /// Re-reads the balance and ownership. The coin icon is re-placed because the text width
    /// changes with the number of digits.
    /// </summary>
    void UpdateCoins()
    {
        var inventory = PlayerInventory.instance;
        foreach (var label in priceLabels) {
            label.Hidden(inventory.isTournamentOwned(label.tournamentType));
        }
        
        coins.text = PlayerSettings.instance.Model.coins.ToString();
        coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y + (coins.height - coinsCoin.height)*0.5f)/UI.scaleFactor),
            (int)((coins.localPosition.x + coins.width + 10*UI.scaleFactor)/UI.scaleFactor));
    }
    
    /// <summary>
    /// Refreshes on every entry, since purchases can change coins and ownership while the layer is
    /// away.
    /// </summary>
    public override void onEnter()
    {
        UpdateCoins();
    }
}
