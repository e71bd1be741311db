/*
 * Ids of the game's texts. TextManager matches each one by name to the StringID of a row of the
 * text table (Resources/XML/GameTextXML.xml).
 */
public enum TextIds {
	tutorialMessage1_id,
	tutorialMessage2_id,
	tutorialMessage3_id,
	play_id,
	coins_id,
	time_id,
	life_id,
	acceleration_id,
	musicOn_id,
	musicOff_id,
	soundOn_id,
	soundOff_id,
	exitMessage_id,
	yes_id,
	bonusReceived_id,
	nextBonus_id,
	helpUpgrade_id,
	mainMenu_id
}
