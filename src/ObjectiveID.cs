/// <summary>
/// Values are implicit and sequential from None = 0, so inserting or removing a member renumbers
/// everything after it; the trailing numbers in comments track those positions.
/// </summary>
public enum ObjectiveID
{
	None,
	/// <summary>
	/// objMoney1 is 1 and objMoney29 is 29, matching the trailing numbers.
	/// </summary>
	objMoney1, //add 1300 coins       //1
	objMoney2, //add 700 coins        //2
	objMoney3, //service 300 customers //3
	objMoney4, //add 1500 coins     //4
	objMoney5, //add 5000 coins        //5
	objMoney6, //add 12000 coins        //6
	objMoney7, //add 4000 coins        //7
	objMoney8, //add 600 coins          //8
	objMoney9, //add 1000 coins        //9
	objMoney10, //add 16000 coins      //10
	objMoney11, //add 3000 coins       //11
	objMoney12, //add 1500 coins    //12
	objMoney13, //add 14000 coins       //13
	objMoney14, //add 10000 coins     //14
	objMoney15, //add 750 coins     //15
	objMoney16, //add 4000 coins               //16
	objMoney17, //add 800 coins            //17
	objMoney18, //add 2300 coins      //18
	objMoney19, //add 1200 coins             //19
	objMoney20, //add 900 coins     //20
	objMoney21, //add 6300 coins    //21
	objMoney22, //add 1900 coins         //22
	objMoney23, //add 17000 coins    //23
	objMoney24, //add 15500 coins     //24
	objMoney25, //add 11000 coins    //25
	objMoney26, //add 1100 coins       //26
	objMoney27, //add 8000 coins      //27
	objMoney28, //add 10000 coins       //28
	objMoney29, //add 3200 coins      //29
	
	//-----------------------------------------------
	
	objBossKill1, // kill mrs hopper   //30
	objBossKill2, // kill frank        //31
	objBossKill3, // kill captain      //32
	objBossKill4, // kill boss 4       //33
	objBossKill5, // kill london       //34
	objBossKill6, // kill bear         //35
	objBossKill7, // kill gemini       //36
	objBossKill8, // kill pablo        //37
	objBossKill9, // kill beast        //38
	objBossKill10, // kill princess    //39
	objBossKill11, // kill victoria    //40
	objBossKill12, // kill grand king  //41
	objBossKill13, // kill doctor von schnauzer
	objBossKill14, // kill johnny
	objBossKill15, // kill jonathan
	objBossKill16, // kill the wizard
	objBossKill17, // kill super jerma
	objBossKill18, // kill lieutenant
	objBossKill19, // kill alvis
	objBossKill20, // kill sgt gunn
	objBossKill21, // kill mrs hopper 2 //50
	
	//--------------------------------------------
	
	// kill gun weapons			   //51
	objCategoryKill1,
	objCategoryKill2,
	objCategoryKill3,
	objCategoryKill4,
	objCategoryKill5,
	objCategoryKill6,
	objCategoryKill7,
	objCategoryKill8,
	objCategoryKill9,
	objCategoryKill10,
	objCategoryKill11,
	objCategoryKill12,
	
	// kill explosive weapons  //63
	objCategoryKill13,
	objCategoryKill14,
	objCategoryKill15,
	objCategoryKill16,
	objCategoryKill17,
	objCategoryKill18,
	objCategoryKill19,
	objCategoryKill20,
	
	// kill melee weapons	 //71
	objCategoryKill21,
	objCategoryKill22,
	objCategoryKill23,
	objCategoryKill24,
	objCategoryKill25,
	objCategoryKill26,
	objCategoryKill27,
	objCategoryKill28,
	objCategoryKill29,
	objCategoryKill30,
	objCategoryKill31,
	objCategoryKill32,
	objCategoryKill33,
	objCategoryKill34,
	objCategoryKill35,
	objCategoryKill36,
	objCategoryKill37,
	objCategoryKill38,
	objCategoryKill39,
	
	//---------------------------------------------
	
	// kill bosses with the crown 90
	objCrownKill1, // kill mrs hopper   
	objCrownKill2, // kill frank        
	objCrownKill3, // kill captain    
	objCrownKill4, // kill boss 4   
	objCrownKill5, // kill london     
	objCrownKill6, // kill bear        
	objCrownKill7, // kill gemini     
	objCrownKill8, // kill pablo      
	objCrownKill9, // kill beast     
	objCrownKill10, // kill princess     

	//-----------------------------------------------
	
	//kill boss with specific weapon 100
	obWeaponKill1,
	obWeaponKill2,
	obWeaponKill3,
	obWeaponKill4,
	obWeaponKill5,
	obWeaponKill6,
	obWeaponKill7,
	obWeaponKill8,
	obWeaponKill9,
	obWeaponKill10,
	obWeaponKill11,
	obWeaponKill12,
	obWeaponKill13,
	obWeaponKill14,
	obWeaponKill15,
	obWeaponKill16,
	obWeaponKill17,
	obWeaponKill18,
	obWeaponKill19,
	obWeaponKill20,
	obWeaponKill21,
	obWeaponKill22,
	obWeaponKill23,
	obWeaponKill24,
	obWeaponKill25,
	obWeaponKill26,
	obWeaponKill27,
	obWeaponKill28,
	obWeaponKill29,
	obWeaponKill30,
	obWeaponKill31,
	obWeaponKill32,
	obWeaponKill33,
	obWeaponKill34,
	obWeaponKill35,
	obWeaponKill36,
	obWeaponKill37,
	obWeaponKill38,
	obWeaponKill39,
	obWeaponKill40,
	
	//-----------------------------------------------
	
	//wake up the boss
	objWakeUp1, // favorite boss
	objWakeUp2, // show room 1
	objWakeUp3, // show room	2
	objWakeUp4, // show room 3
	objWakeUp5, // evil lab
	objWakeUp6, // FUN
	objWakeUp7, // bad day
	objWakeUp8, // bad day
	objWakeUp9, // bad day
	objWakeUp10, // evil lab
	
	//------------------------------------------------
	
	//no multiplier  others join 10X
	objTheyJoin1,
	objTheyJoin2,
	objTheyJoin3,
	objTheyJoin4,
	objTheyJoin5,
	objTheyJoin6,
	objTheyJoin7,
	objTheyJoin8,
	objTheyJoin9,
	objTheyJoin10,
	
	//no multiplier you join 10X
	objYouJoin1,
	objYouJoin2,
	objYouJoin3,
	objYouJoin4,
	objYouJoin5,
	objYouJoin6,
	objYouJoin7,
	objYouJoin8,
	objYouJoin9,
	objYouJoin10,
	
	//spin bird 3 times
	objBirdSpin1,
	objBirdSpin2,
	objBirdSpin3,
	objBirdSpin4,
	objBirdSpin5,
	objBirdSpin6,
	objBirdSpin7,
	objBirdSpin8,
	objBirdSpin9,
	objBirdSpin10,
	
	//spin bird 5 times consecutively
	objSecondSpin1,
	objSecondSpin2,
	objSecondSpin3,
	objSecondSpin4,
	objSecondSpin5,
	objSecondSpin6,
	objSecondSpin7,
	objSecondSpin8,
	objSecondSpin9,
	objSecondSpin10,
	
	objWeaponUpgrade1,
	objWeaponUpgrade2,
	objWeaponUpgrade3,
	objWeaponUpgrade4,
	objWeaponUpgrade5,
	objWeaponUpgrade6,
	objWeaponUpgrade7,
	objWeaponUpgrade8,
	objWeaponUpgrade9,
	objWeaponUpgrade10,
	
	objLevel1, //reach level 10
	objLevel2, //reach level 12
	objLevel3, //reach level 15
	objLevel4, //reach level 18
	objLevel5, //reach level 20
	objLevel6, //reach level 24
	objLevel7, //reach level 28
	objLevel8, //reach level 30
	objLevel9, //reach level 35
	objLevel10, //reach level 40
	
	objBossCustom1,
	objBossCustom2,
	objBossCustom3,
	objBossCustom4,
	objBossCustom5,
	objBossCustom6,
	objBossCustom7,
	objBossCustom8,
	objBossCustom9,
	objBossCustom10,
	
	objWeaponCustom1,
	objWeaponCustom2,
	objWeaponCustom3,
	objWeaponCustom4,
	objWeaponCustom5,
	objWeaponCustom6,
	objWeaponCustom7,
	objWeaponCustom8,
	objWeaponCustom9,
	objWeaponCustom10,
	
	objMap1,
	objMap2,
	objMap3,
	objMap4,
	objMap5,
	objMap6,
	objMap7,
	objMap8,
	objMap9,
	objMap10,
	
	objClockKiller, //timebomb, grenade, barrelhammer
	
	objDubstepWhale, //dubstepgun, phandom, boss, splatoon
	
	objDuckHunt, //postal2, bear, boss1, bear, boss1
	
	objWarOfTheWorlds, //nuke ,ufo, scar
	
	objC4Balloon, //C4, mp5,((( balloons, taser, m14, c4 )) C4
	
	objHomingMissile, //homing-missile, needle, dank-memes, rollingDisc, boss8
	
	objEggHatch, //airstrike, eggs, (discblast, arrow,  poopmonkey, hami )
	
	objBlowfishBurst, //fluvirus, minigun
	
	objPencilHit, //xm8
	
	objLightbulbRainbow, //lightbulb, scytheton
	
	objAvoidChicken, //tommygun, stationarygwen, monkey, crowbar, pinapple, boss10
	
	objAirStrikeHit, //airstrike
	
	objRoyalFlush, //grenade, flareGun, pokerCards
	
	objFireworks, //fireworks
	
	objDroneShot, //delivery-drone, drill
	
	objDeliverPackage, //delivery-drone, dynamite, selfieStick, egg, imperialTwins, boss2
	
	objSwatTeam, //dynamite, fps, minigun, luger, beretta, boss2
	
	objFlareGun, //chainGun
	
	objKunai, //kunai
	
	objWatermelon, //watermelon
	
	objRCHomingPlane, //rchomingplane, OpalFruits
	
	objFrozenBalloon, //OpalFruits, freezeWhip
	
	objWiiTVCrack, //wiiTV
	
	objNewMonitor, //supah jerma
	
	objTaserCarAlarm, //nailGun, crowbar, taser
	
	/// <summary>
	/// Done is the last member, so its value equals the number of entries before it and can bound a
	/// loop over all objectives.
	/// </summary>
	Done
}
