/*
 * Builds the tournament selection screen: a back arrow, then for every value of
 * TournamentController.Tournaments a token button, a podium with silver, gold and bronze counts,
 * and a price tag of panel, lock, price and coin gathered into a PriceLabel. The player's coin
 * total sits at the top left with a coin icon beside it. Button taps raise onBack, or
 * onTournamentSelected with the tournament's int value. UpdateCoins runs at the end of Init and on
 * every onEnter, hiding the price tags of owned tournaments and refreshing the coin total. Init
 * has to run before onEnter, since UpdateCoins uses the coin text and icon it creates.
 */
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
    /// One podium column: the medal count shown and how far below the podium top it sits.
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
    /// Groups the price tag pieces of one tournament so they can be hidden or shown together.
    /// </summary>
    private class PriceLabel
    {
        public int tournamentType;
        
        private class UISpriteWithColor
        {
            public Color color;
            public UISprite sprite;
            
            /// <summary>
            /// The sprite's colour when added is kept so that showing it again restores it, such as
            /// the panel's 0.25 alpha.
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
        /// Hiding sets every sprite and text to fully transparent white; showing gives sprites
        /// their saved colour back but sets texts to opaque white.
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
        // Positions are computed in pixels and divided by UI.scaleFactor before being passed as
        // top then left; the arrow sits padding pixels above the bottom edge and padding from the
        // left.
        backArrow.pixelsFromTopLeft((int)((Screen.height - backArrow.height - padding) / UI.scaleFactor), (int)((padding) / UI.scaleFactor));
        backArrow.onTouchUpInside += (a) => { onBack(); };
        addChild(backArrow);
        
        var betweenButtonsPadding = 10f;
        var topBandHeight = Screen.height * 0.3390625f;
        // Tournament buttons start below the top band, which is 0.339 of the screen height, plus
        // the padding.
        var buttonsDisplacement = topBandHeight + topPadding * UI.scaleFactor;
        
        var tournamentController = TournamentController.instance;
        
        int tournamentIndex = 0;
        var values = Enum.GetValues(typeof(TournamentController.Tournaments));
        foreach (TournamentController.Tournaments tournament in values)
        {
            var path = TournamentController.TokenFilenameForTournament(tournament);
            Debug.Log("Tournament " + path);
            var tournamentButton = UIZoomButton.create(fonts, path, path, 0, 0, 3);
            Debug.Log("button " + tournamentButton);
            // Centres the whole row: a 1024 wide screen with three 200 wide buttons and padding 10
            // gives (1024 - 620) / 2 = 202, so buttons start at 202, 412 and 622.
            var shift = (Screen.width - (tournamentButton.width*values.Length + betweenButtonsPadding*(values.Length-1)))*0.5f;
            var buttonX = shift + tournamentIndex * (tournamentButton.width + betweenButtonsPadding);
            tournamentButton.pixelsFromTopLeft((int)(buttonsDisplacement / UI.scaleFactor), (int)(buttonX / UI.scaleFactor));
            // A per-iteration copy, so each button's handler reports its own tournament.
            var type = (int)tournament;
            tournamentButton.onTouchUpInside += (obj) => { onTournamentSelected(type); };
            addChild(tournamentButton);
            
            var podium = fonts.addSprite("podium.png");
            // The podium's top is derived from the back arrow's position and height, and it is
            // shifted left by half its own width from the button's x.
            podium.pixelsFromTopLeft((int)((-backArrow.localPosition.y - backArrow.height) / UI.scaleFactor - betweenButtonsPadding),
                (int)((tournamentButton.localPosition.x - podium.width*0.5f) / UI.scaleFactor));
            addChild(podium);
            
            var pricePanel = fonts.addSprite("small-panel.png", 0, 0, 3);
            
            var panelColor = pricePanel.color;
            panelColor.a = 0.25f;
            pricePanel.color = panelColor;
            
            float offset = -tournamentButton.localPosition.y - tournamentButton.height * 0.5f;
            // The price panel starts half a button height beyond the button's y and half a button
            // width left of its x.
            pricePanel.pixelsFromTopLeft((int)(offset / UI.scaleFactor),
                (int)((tournamentButton.localPosition.x - tournamentButton.width * 0.5f) / UI.scaleFactor));
            addChild(pricePanel);
            float itemGap = 2 * UI.scaleFactor;
            
            var lockIcon = sprites2.addSprite("lock.png", 0, 0, 0);
            // Lock, price and coin run left to right, each centred vertically on the panel by
            // (panel height - item height) / 2, itemGap apart.
            lockIcon.pixelsFromTopLeft((int)((-pricePanel.localPosition.y + (pricePanel.height - lockIcon.height)*0.5f)/UI.scaleFactor),
                (int)((pricePanel.localPosition.x + itemGap) / UI.scaleFactor));
            addChild(lockIcon);
            
            // The price comes from the inventory for this tournament's int value.
            var price = PlayerInventory.instance.priceForTournament(type);
            var priceText = futura14.addTextInstance(price.ToString(), 0, 0);
            priceText.pixelsFromTopLeft((int)((-pricePanel.localPosition.y + (pricePanel.height - priceText.height)*0.5f)/UI.scaleFactor),
                (int)((lockIcon.localPosition.x + lockIcon.width + itemGap)/UI.scaleFactor));
            addChild(priceText);
            
            var coin = sprites2.addSprite("coin.png", 0, 0, 0);
            var coinScale = coin.scale;
            coinScale.x = 0.5f;
            coinScale.y = 0.5f;
            coin.scale = coinScale;
            // The coin is drawn at half scale and sits two gaps after the price text.
            coin.pixelsFromTopLeft((int)((-pricePanel.localPosition.y + (pricePanel.height - coin.height)*0.5f)/UI.scaleFactor),
                (int)((priceText.localPosition.x + priceText.width + 2*itemGap)/UI.scaleFactor));
            addChild(coin);
            
            var priceLabel = new PriceLabel();
            priceLabel.tournamentType = type;
            priceLabel.AddChild(pricePanel, lockIcon, coin);
            priceLabel.AddChild(priceText);
            priceLabels.Add(priceLabel);
            
            // localPosition.y is negated to get the distance from the top that pixelsFromTopLeft
            // expects.
            var x = podium.localPosition.x;
            var y = -podium.localPosition.y;
            var medalColumnWidth = podium.width/3.0f;
            
            var scoreModel = tournamentController.scoreForTournament(type);
            var verticalPaddingMedals = 6 * UI.scaleFactor;
            var verticalPaddingSide = 5 * UI.scaleFactor;
            // Columns run silver, gold, bronze from left; gold sits highest, silver 6 and bronze
            // 12 scaled points lower.
            var medals = new MedalDesc[] { new MedalDesc(scoreModel.silver, verticalPaddingMedals), new MedalDesc(scoreModel.gold, 0), new MedalDesc(scoreModel.bronze, 2*verticalPaddingMedals) };
            
            int medalIndex = 0;
            foreach (var medal in medals)
            {
                var medalIndicator = futura14.addTextInstance(medal.count.ToString(), 0, 0);
                // Each count is centred in a third of the podium: with a 300 wide podium and a 20
                // wide text, column 2 puts it at x + 200 + 40.
                medalIndicator.pixelsFromTopLeft((int)((y + medal.verticalDisplace - medalIndicator.height - verticalPaddingSide)/UI.scaleFactor),
                    (int)((x + medalIndex*medalColumnWidth + (medalColumnWidth-medalIndicator.width)*0.5f)/UI.scaleFactor));
                addChild(medalIndicator);
                medalIndex++;
            }
            
            tournamentIndex++;
        }
        
        coins = futura19.addTextInstance(PlayerSettings.instance.Model.coins.ToString(), 0, 0);
        // These offsets are already in points, so no scale factor is applied.
        coins.pixelsFromTopLeft(10, 10);
        addChild(coins);
        
        coinsCoin = sprites2.addSprite("coin.png", 0, 0);
        // The coin icon is centred vertically on the coin text and placed 10 scaled pixels to its
        // right.
        coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y + (coins.height - coinsCoin.height)*0.5f)/UI.scaleFactor),
            (int)((coins.localPosition.x + coins.width + 10*UI.scaleFactor)/UI.scaleFactor));
        addChild(coinsCoin);
        
        endUpdates();
        
        UpdateCoins();
    }
    
    void UpdateCoins()
    {
        var inventory = PlayerInventory.instance;
        foreach (var label in priceLabels) {
            // Owned tournaments lose their price tag.
            label.Hidden(inventory.isTournamentOwned(label.tournamentType));
        }
        
        coins.text = PlayerSettings.instance.Model.coins.ToString();
        // The icon is placed again because the new coin text can change width.
        coinsCoin.pixelsFromTopLeft((int)((-coins.localPosition.y + (coins.height - coinsCoin.height)*0.5f)/UI.scaleFactor),
            (int)((coins.localPosition.x + coins.width + 10*UI.scaleFactor)/UI.scaleFactor));
    }
    
    public override void onEnter()
    {
        UpdateCoins();
    }
}
