-- The tutorial database: the schema the app's queries read (by column position) and the plainest content
-- with which every job runs. The build makes it into the SQLite file TutorialDatabase.db.
CREATE TABLE Colours(ColourID TEXT, ColourName TEXT, ToneLight TEXT, ToneWhite TEXT, ToneMedium TEXT, ToneOlive TEXT, Effects TEXT);
CREATE TABLE ColourGroup(ColourGroupID TEXT, Concealer TEXT, Foundation TEXT, Bronzer TEXT, TLPowder TEXT, EyeShadow_1 TEXT,
  EyeShadow_2 TEXT, EyeShadow_3 TEXT, EyeShadow_4 TEXT, Eyeliner_1 TEXT, Eyeliner_2 TEXT, Mascara TEXT, Blusher TEXT,
  BlusherHighlight TEXT, Lipstick TEXT, LipGloss TEXT, Contouring_1 TEXT, Contouring_2 TEXT, Contouring_AR_Dark TEXT);
CREATE TABLE Octer(ProductID TEXT, CategoryID TEXT, CategoryGroup TEXT, ProductName TEXT, LowRangeMin TEXT, LowRangeMax TEXT,
  MidRangeMin TEXT, MidRangeMax TEXT, HighRangeMin TEXT, HighRangeMax TEXT);
CREATE TABLE Tools(ToolID TEXT, ToolName TEXT, ToolDescription TEXT, Required TEXT, OcterData TEXT);
CREATE TABLE Consumables(ConsumableID TEXT, ConsumableName TEXT, ConsumableDescription TEXT, Required TEXT, OcterData TEXT);
CREATE TABLE StepTips(TipID TEXT, Tip1 TEXT, Tip2 TEXT, Tip3 TEXT);
CREATE TABLE Glosory(ID TEXT, "Order" INT, Title TEXT, Text TEXT);
CREATE TABLE Looks(LookID TEXT, StyleID TEXT, LookName TEXT, LightCG_ID TEXT, WhiteCG_ID TEXT, MediumCG_ID TEXT, OliveCG_ID TEXT, LookEffect TEXT);
CREATE TABLE Stages(StageID TEXT, StageName TEXT, StageDescription TEXT, StageAudioID TEXT);
CREATE TABLE StageFlow(FlowID TEXT, StageID TEXT, Question TEXT, Answer TEXT, GoTo TEXT, StageOrder INT);
CREATE TABLE Steps(StepID TEXT, StepDescription TEXT, ToolID TEXT, ConsumableID TEXT, MorphID TEXT, AnimationID TEXT, IsMask TEXT, StepAudio TEXT);
CREATE TABLE StepsData(StepID TEXT, AnimationData TEXT, FeatureGroupID TEXT, TipID TEXT, RevealStageID TEXT);
CREATE TABLE FeatureGroups(FeatureGroupID TEXT, Face TEXT, Brow TEXT, Eye TEXT, Nose TEXT, Mouth TEXT);
CREATE TABLE Styles(StyleID TEXT, StyleName TEXT, StyleDescription TEXT, StageFlowID TEXT, StepFlowID TEXT);
CREATE TABLE StepFlow(StepFlowID TEXT, StageID TEXT, StepID TEXT, StepOrder INT, ColourIndex INT, ColourProperty TEXT);

INSERT INTO Colours VALUES
 ('COL_Concealer', 'Concealer', '#F3D9C6', '#EBCBB2', '#C99E7C', '#A87E5C', 'none'),
 ('COL_Foundation', 'Foundation', '#F1D3BC', '#E6C2A4', '#C3946F', '#9E7452', 'none'),
 ('COL_Bronzer', 'Bronzer', '#C98E68', '#BA7F59', '#9A623F', '#7A4A2C', 'none'),
 ('COL_Powder', 'Translucent Powder', '#F7EDE4', '#F2E4D6', '#E0CDB8', '#CDB59C', 'none'),
 ('COL_Shadow_Nude', 'Nude Eyeshadow', '#E8C6AE', '#DDB89D', '#C29A7C', '#A57F61', 'shimmer'),
 ('COL_Shadow_Brown', 'Brown Eyeshadow', '#8C6048', '#83583F', '#6E4630', '#5A3623', 'none'),
 ('COL_Shadow_Plum', 'Plum Eyeshadow', '#7A4A66', '#71425D', '#5E334C', '#4C263D', 'shimmer'),
 ('COL_Shadow_Gold', 'Gold Eyeshadow', '#D4AF6A', '#CBA55F', '#B58E4A', '#9C7637', 'glitter'),
 ('COL_Liner_Black', 'Black Eyeliner', '#1A1A1A', '#1A1A1A', '#141414', '#101010', 'none'),
 ('COL_Liner_Brown', 'Brown Eyeliner', '#4A3020', '#4A3020', '#3E271A', '#331F14', 'none'),
 ('COL_Mascara', 'Black Mascara', '#111111', '#111111', '#0D0D0D', '#0A0A0A', 'none'),
 ('COL_Blusher_Pink', 'Pink Blusher', '#E8A0A8', '#E095A0', '#C97A86', '#B0646F', 'none'),
 ('COL_Blusher_Peach', 'Peach Blusher', '#F0B090', '#E8A484', '#D08A68', '#B87452', 'none'),
 ('COL_Highlight', 'Highlighter', '#FBEFE0', '#F8E8D5', '#EED8BE', '#E0C6A6', 'shimmer'),
 ('COL_Lip_Nude', 'Nude Lipstick', '#C98A7C', '#C08072', '#A8695C', '#8E5548', 'none'),
 ('COL_Lip_Red', 'Red Lipstick', '#B0202C', '#A81C28', '#931722', '#7C121C', 'none'),
 ('COL_LipGloss', 'Clear Lip Gloss', '#F4D0D0', '#F0C8C8', '#E0B4B4', '#CC9E9E', 'shimmer'),
 ('COL_Contour_Light', 'Contour Light', '#D9A888', '#CC9878', '#AE7A5A', '#8E5E42', 'none'),
 ('COL_Contour_Deep', 'Contour Deep', '#A87456', '#9A674A', '#7E5036', '#643C26', 'none'),
 ('COL_Contour_Dark', 'Contour AR Dark', '#7A4E36', '#6E442E', '#5A3522', '#482818', 'none');

INSERT INTO ColourGroup VALUES
 ('CG_Day', 'COL_Concealer', 'COL_Foundation', 'COL_Bronzer', 'COL_Powder', 'COL_Shadow_Nude', 'COL_Shadow_Brown', 'COL_Shadow_Nude', 'COL_Shadow_Brown',
  'COL_Liner_Brown', 'COL_Liner_Brown', 'COL_Mascara', 'COL_Blusher_Peach', 'COL_Highlight', 'COL_Lip_Nude', 'COL_LipGloss', 'COL_Contour_Light', 'COL_Contour_Deep', 'COL_Contour_Dark'),
 ('CG_Night', 'COL_Concealer', 'COL_Foundation', 'COL_Bronzer', 'COL_Powder', 'COL_Shadow_Plum', 'COL_Shadow_Gold', 'COL_Shadow_Brown', 'COL_Shadow_Plum',
  'COL_Liner_Black', 'COL_Liner_Black', 'COL_Mascara', 'COL_Blusher_Pink', 'COL_Highlight', 'COL_Lip_Red', '', 'COL_Contour_Light', 'COL_Contour_Deep', 'COL_Contour_Dark');

-- Price bands (low, mid, high) of each catalogue category; the catalogue service filters by them.
INSERT INTO Octer VALUES
 ('OCT_Foundation', 'CAT_Foundation', 'Face', 'Foundation', '0', '10', '10', '25', '25', '60'),
 ('OCT_Concealer', 'CAT_Concealer', 'Face', 'Concealer', '0', '10', '10', '25', '25', '60'),
 ('OCT_Bronzer', 'CAT_Bronzer', 'Face', 'Bronzer', '0', '10', '10', '25', '25', '60'),
 ('OCT_Blusher', 'CAT_Blusher', 'Face', 'Blusher', '0', '10', '10', '25', '25', '60'),
 ('OCT_EyeShadow', 'CAT_EyeShadow', 'Eyes', 'Eyeshadow', '0', '10', '10', '25', '25', '60'),
 ('OCT_Eyeliner', 'CAT_Eyeliner', 'Eyes', 'Eyeliner', '0', '10', '10', '25', '25', '60'),
 ('OCT_Mascara', 'CAT_Mascara', 'Eyes', 'Mascara', '0', '10', '10', '25', '25', '60'),
 ('OCT_Lipstick', 'CAT_Lipstick', 'Lips', 'Lipstick', '0', '10', '10', '25', '25', '60'),
 ('OCT_Brushes', 'CAT_Brushes', 'Tools', 'Brushes', '0', '10', '10', '25', '25', '60'),
 ('OCT_LashTools', 'CAT_LashTools', 'Tools', 'Lash and Brow Tools', '0', '10', '10', '25', '25', '60');

INSERT INTO Tools VALUES
 ('ID_Tool_FoundationBrush', 'Foundation Brush', 'A dense flat brush that blends foundation into the skin.', 'true', 'OCT_Brushes'),
 ('ID_Tool_BronzerBrush', 'Bronzer Brush', 'A large soft brush for sweeping on powder.', 'true', 'OCT_Brushes'),
 ('ID_Tool_ContourBrush', 'Contour Brush', 'An angled brush that follows the cheekbone.', 'true', 'OCT_Brushes'),
 ('ID_Tool_BrowBrush', 'Angled Brow Brush', 'A fine angled brush for filling in brows.', 'true', 'OCT_Brushes'),
 ('ID_Tool_EyeshadowBrush', 'Eyeshadow Brush', 'A small fluffy brush for the lids and crease.', 'true', 'OCT_Brushes'),
 ('ID_Tool_BlendingBrush', 'Blending Brush', 'A soft tapered brush that blends the crease.', 'false', 'OCT_Brushes'),
 ('ID_Tool_LashCurler', 'Eyelash Curler', 'Lifts and curls the lashes.', 'true', 'OCT_LashTools'),
 ('ID_Tool_LashApplicator', 'Lash Applicator', 'Tweezers for placing false lashes.', 'false', 'OCT_LashTools'),
 ('ID_Tool_BlusherBrush', 'Blusher Brush', 'A rounded brush for the apples of the cheeks.', 'true', 'OCT_Brushes'),
 ('ID_Tool_LipBrush', 'Lip Brush', 'A fine brush for a precise lip line.', 'false', 'OCT_Brushes');

INSERT INTO Consumables VALUES
 ('ID_Consumable_Foundation', 'Liquid Foundation', 'A medium coverage foundation to even out the skin.', 'true', 'OCT_Foundation'),
 ('ID_Consumable_LooseBronzerPowder', 'Loose Bronzer Powder', 'Adds warmth where the sun would touch the face.', 'true', 'OCT_Bronzer'),
 ('ID_Consumable_ContourPalette', 'Contour Palette', 'A light and a deep shade to sculpt the face.', 'true', 'OCT_Bronzer'),
 ('ID_Consumable_BrowPowder', 'Brow Powder', 'A matte powder matched to the brows.', 'true', 'OCT_LashTools'),
 ('ID_Consumable_EyeshadowPalette', 'Eyeshadow Palette', 'The shades of the look, from light to deep.', 'true', 'OCT_EyeShadow'),
 ('ID_Consumable_FalseLashes', 'False Lashes', 'A strip of lashes for extra volume.', 'true', 'OCT_LashTools'),
 ('ID_Consumable_Mascara', 'Mascara', 'Lengthens and darkens the lashes.', 'true', 'OCT_Mascara'),
 ('ID_Consumable_Blusher', 'Powder Blusher', 'A soft flush of colour for the cheeks.', 'true', 'OCT_Blusher'),
 ('ID_Consumable_Lipstick', 'Lipstick', 'The colour of the look for the lips.', 'true', 'OCT_Lipstick');

INSERT INTO StepTips VALUES
 ('ID_Tip_Foundation', 'Less is more<break>Start with a little and build up where you need it.', 'Blend the edges<break>Blend down onto the neck so there is no line at the jaw.', ''),
 ('ID_Tip_Bronzer', 'Think of a 3<break>Sweep from the temple to the cheekbone and along the jaw.', '', ''),
 ('ID_Tip_Contouring', 'Follow the hollow<break>Find the hollow under the cheekbone and contour along it.', 'Blend up<break>Blend upwards so the shadow lifts the face.', ''),
 ('ID_Tip_Contouring_Oval', 'Oval faces<break>Keep the contour soft: an oval face needs only a light touch.', '', ''),
 ('ID_Tip_Eyebrows', 'Short strokes<break>Use short hair-like strokes, lightest at the front.', '', ''),
 ('ID_Tip_Eyeshadow', 'Light to dark<break>Lay the light shade first and build the deep shade in the crease.', 'Tap off<break>Tap the brush before you apply to avoid fallout.', ''),
 ('ID_Tip_LashCurler', 'Hold and pulse<break>Hold the curler at the root and pulse gently.', '', ''),
 ('ID_Tip_FalseLashes', 'Wait for the glue<break>Let the glue turn tacky for thirty seconds first.', '', ''),
 ('ID_Tip_Mascara', 'Wiggle<break>Wiggle the wand at the root, then pull it through.', '', ''),
 ('ID_Tip_Blusher', 'Smile<break>Smile to find the apples of your cheeks.', '', ''),
 ('ID_Tip_Lipstick', 'Blot<break>Blot with a tissue and apply a second coat to make it last.', '', '');

INSERT INTO Glosory VALUES
 ('ID_Glossary_Contour', 2, 'Contour', 'A shade darker than the skin, used to add shadow and shape.'),
 ('ID_Glossary_Blend', 1, 'Blend', 'To soften the edges of a product so that no line shows.'),
 ('ID_Glossary_Highlight', 3, 'Highlight', 'A light shade that catches the light on the high points of the face.'),
 ('ID_Glossary_Primer', 4, 'Primer', 'A base that helps make-up go on smoothly and last longer.');

INSERT INTO Styles VALUES
 ('ID_Style_Contouring', 'Contouring', 'Sculpt the face with light and shade.', 'FLOW_Standard', 'STEPS_Standard'),
 ('ID_Style_Natural', 'Natural', 'A fresh everyday look.', 'FLOW_Standard', 'STEPS_Standard'),
 ('ID_Style_Evening', 'Evening', 'A bolder look for a night out.', 'FLOW_Standard', 'STEPS_Standard'),
 ('ID_Style_Bridal', 'Bridal', 'A soft, long lasting look for a big day.', 'FLOW_Standard', 'STEPS_Standard');

INSERT INTO Looks VALUES
 ('ID_Look_Contour_Soft', 'ID_Style_Contouring', 'Soft Sculpt', 'CG_Day', 'CG_Day', 'CG_Day', 'CG_Day', 'Matte'),
 ('ID_Look_Contour_Defined', 'ID_Style_Contouring', 'Defined Sculpt', 'CG_Night', 'CG_Night', 'CG_Night', 'CG_Night', 'Matte'),
 ('ID_Look_Natural_Fresh', 'ID_Style_Natural', 'Fresh Face', 'CG_Day', 'CG_Day', 'CG_Day', 'CG_Day', 'Matte'),
 ('ID_Look_Natural_Glow', 'ID_Style_Natural', 'Summer Glow', 'CG_Day', 'CG_Day', 'CG_Day', 'CG_Day', 'Shimmer'),
 ('ID_Look_Evening_Smoky', 'ID_Style_Evening', 'Smoky Plum', 'CG_Night', 'CG_Night', 'CG_Night', 'CG_Night', 'Shimmer'),
 ('ID_Look_Evening_Gold', 'ID_Style_Evening', 'Golden Hour', 'CG_Night', 'CG_Night', 'CG_Night', 'CG_Night', 'Glitter'),
 ('ID_Look_Bridal_Classic', 'ID_Style_Bridal', 'Classic Bride', 'CG_Day', 'CG_Day', 'CG_Day', 'CG_Day', 'Shimmer'),
 ('ID_Look_Bridal_Romantic', 'ID_Style_Bridal', 'Romantic Rose', 'CG_Night', 'CG_Night', 'CG_Night', 'CG_Night', 'Matte');

INSERT INTO Stages VALUES
 ('ID_Stage_Foundation', 'Foundation', 'Even out your skin tone.', 'ID_StageAudio_Foundation'),
 ('ID_Stage_Bronzer', 'Bronzer', 'Add warmth to the face.', 'ID_StageAudio_Bronzer'),
 ('ID_Stage_Contouring', 'Contouring', 'Sculpt the face with light and shade.', 'ID_StageAudio_Contouring'),
 ('ID_Stage_EyebrowFilling', 'Eyebrow Filling', 'Frame the face with fuller brows.', 'ID_StageAudio_EyebrowFilling'),
 ('ID_Stage_Eyeshadow', 'Eyeshadow', 'Shape the eyes with colour.', 'ID_StageAudio_Eyeshadow'),
 ('ID_Stage_EyeLashCurler', 'Eyelash Curler', 'Lift the lashes.', 'ID_StageAudio_EyeLashCurler'),
 ('ID_Stage_FalseLashes', 'False Lashes', 'Add volume with false lashes.', 'ID_StageAudio_FalseLashes'),
 ('ID_Stage_Mascara', 'Mascara', 'Lengthen and darken the lashes.', 'ID_StageAudio_Mascara'),
 ('ID_Stage_Blusher', 'Blusher', 'A flush of colour for the cheeks.', 'ID_StageAudio_Blusher'),
 ('ID_Stage_Lipstick', 'Lipstick', 'Finish the look on the lips.', 'ID_StageAudio_Lipstick');

-- Rows with the same order are the options of one node (two at order 2, three at order 5); GoTo is the
-- next stage, empty on the last one.
INSERT INTO StageFlow VALUES
 ('FLOW_Standard', 'ID_Stage_Foundation', '', 'Foundation', 'ID_Stage_Bronzer', 1),
 ('FLOW_Standard', 'ID_Stage_Bronzer', 'Would you like to bronze or contour your face?', 'Bronzer', 'ID_Stage_EyebrowFilling', 2),
 ('FLOW_Standard', 'ID_Stage_Contouring', '', 'Contour', 'ID_Stage_EyebrowFilling', 2),
 ('FLOW_Standard', 'ID_Stage_EyebrowFilling', '', 'Eyebrows', 'ID_Stage_Eyeshadow', 3),
 ('FLOW_Standard', 'ID_Stage_Eyeshadow', '', 'Eyeshadow', 'ID_Stage_EyeLashCurler', 4),
 ('FLOW_Standard', 'ID_Stage_EyeLashCurler', 'How would you like to finish your lashes?', 'Curl', 'ID_Stage_Blusher', 5),
 ('FLOW_Standard', 'ID_Stage_FalseLashes', '', 'False Lashes', 'ID_Stage_Blusher', 5),
 ('FLOW_Standard', 'ID_Stage_Mascara', '', 'Mascara', 'ID_Stage_Blusher', 5),
 ('FLOW_Standard', 'ID_Stage_Blusher', '', 'Blusher', 'ID_Stage_Lipstick', 6),
 ('FLOW_Standard', 'ID_Stage_Lipstick', '', 'Lipstick', '', 7);

INSERT INTO Steps VALUES
 ('ID_Step_Foundation_1', 'Dot foundation on the forehead, cheeks and chin, then blend outwards.', 'ID_Tool_FoundationBrush', 'ID_Consumable_Foundation', '', 'ID_Anim_Foundation_1', 'False', 'ID_StepAudio_Foundation_1'),
 ('ID_Step_Bronzer_1', 'Sweep bronzer from the temples down to the cheekbones and jaw.', 'ID_Tool_BronzerBrush', 'ID_Consumable_LooseBronzerPowder', '', 'ID_Anim_Bronzer_1', 'False', 'ID_StepAudio_Bronzer_1'),
 ('ID_Step_Contouring_1', 'Follow the guide on your face to place the contour.', 'ID_Tool_ContourBrush', 'ID_Consumable_ContourPalette', '', 'ID_Contouring', 'True', 'ID_StepAudio_Contouring_1'),
 ('ID_Step_Contouring_2', 'Add the highlight and blend the light and shade together.', 'ID_Tool_ContourBrush', 'ID_Consumable_ContourPalette', '', 'ID_Contouring', 'True', 'ID_StepAudio_Contouring_2'),
 ('ID_Step_EyebrowFilling_1', 'Fill the brows with short strokes from the arch to the tail.', 'ID_Tool_BrowBrush', 'ID_Consumable_BrowPowder', '', 'ID_Anim_EyebrowFilling_1', 'False', 'ID_StepAudio_EyebrowFilling_1'),
 ('ID_Step_Eyeshadow_1', 'Sweep the light shade over the whole lid.', 'ID_Tool_EyeshadowBrush', 'ID_Consumable_EyeshadowPalette', 'EyesClosed', 'ID_Anim_Eyeshadow_1', 'False', 'ID_StepAudio_Eyeshadow_1'),
 ('ID_Step_Eyeshadow_2', 'Blend the deep shade into the crease.', 'ID_Tool_BlendingBrush', 'ID_Consumable_EyeshadowPalette', 'EyesClosed', 'ID_Anim_Eyeshadow_2', 'False', 'ID_StepAudio_Eyeshadow_2'),
 ('ID_Step_EyeLashCurler_1', 'Curl the lashes from the root.', 'ID_Tool_LashCurler', 'NULL', '', 'ID_Anim_EyeLashCurler_1', 'False', 'ID_StepAudio_EyeLashCurler_1'),
 ('ID_Step_FalseLashes_1', 'Place the lash strip along the lash line.', 'ID_Tool_LashApplicator', 'ID_Consumable_FalseLashes', '', 'ID_Anim_FalseLashes_1', 'False', 'ID_StepAudio_FalseLashes_1'),
 ('ID_Step_Mascara_1', 'Wiggle the wand from root to tip.', 'NULL', 'ID_Consumable_Mascara', '', 'ID_Anim_Mascara_1', 'False', 'ID_StepAudio_Mascara_1'),
 ('ID_Step_Blusher_1', 'Smile and sweep blusher over the apples of the cheeks.', 'ID_Tool_BlusherBrush', 'ID_Consumable_Blusher', '', 'ID_Anim_Blusher_1', 'False', 'ID_StepAudio_Blusher_1'),
 ('ID_Step_Blusher_2', 'Follow the guide on your face to place the blusher.', 'ID_Tool_BlusherBrush', 'ID_Consumable_Blusher', '', 'NULL', 'True', 'ID_StepAudio_Blusher_2'),
 ('ID_Step_Lipstick_1', 'Apply lipstick from the centre of the lips outwards.', 'ID_Tool_LipBrush', 'ID_Consumable_Lipstick', '', 'ID_Anim_Lipstick_1', 'False', 'ID_StepAudio_Lipstick_1');

-- A step's rows are tried in order; the first whose features the mannequin has wins (NULL: any face).
INSERT INTO StepsData VALUES
 ('ID_Step_Foundation_1', 'NULL', 'NULL', 'ID_Tip_Foundation', 'ID_Reveal_Foundation'),
 ('ID_Step_Bronzer_1', 'NULL', 'NULL', 'ID_Tip_Bronzer', 'ID_Reveal_Bronzer'),
 ('ID_Step_Contouring_1', 'NULL', 'FG_Face_Oval', 'ID_Tip_Contouring_Oval', 'ID_Reveal_Contouring'),
 ('ID_Step_Contouring_1', 'NULL', 'NULL', 'ID_Tip_Contouring', 'ID_Reveal_Contouring'),
 ('ID_Step_Contouring_2', 'NULL', 'NULL', 'ID_Tip_Contouring', 'ID_Reveal_Contouring'),
 ('ID_Step_EyebrowFilling_1', 'NULL', 'NULL', 'ID_Tip_Eyebrows', 'ID_Reveal_EyebrowFill'),
 ('ID_Step_Eyeshadow_1', 'NULL', 'NULL', 'ID_Tip_Eyeshadow', 'ID_Reveal_Eyeshadow'),
 ('ID_Step_Eyeshadow_2', 'NULL', 'NULL', 'ID_Tip_Eyeshadow', 'ID_Reveal_Eyeshadow'),
 ('ID_Step_EyeLashCurler_1', 'NULL', 'NULL', 'ID_Tip_LashCurler', 'ID_Reveal_EyeLashCurler'),
 ('ID_Step_FalseLashes_1', 'NULL', 'NULL', 'ID_Tip_FalseLashes', 'ID_Reveal_FalseLashes'),
 ('ID_Step_Mascara_1', 'NULL', 'NULL', 'ID_Tip_Mascara', 'ID_Reveal_Mascara'),
 ('ID_Step_Blusher_1', 'NULL', 'NULL', 'ID_Tip_Blusher', 'ID_Reveal_Blusher'),
 ('ID_Step_Blusher_2', 'NULL', 'NULL', 'ID_Tip_Blusher', 'ID_Reveal_Blusher'),
 ('ID_Step_Lipstick_1', 'NULL', 'NULL', 'ID_Tip_Lipstick', 'ID_Reveal_Lipstick');

INSERT INTO FeatureGroups VALUES
 ('FG_Face_Oval', 'ID_Face_Oval', '', '', '', ''),
 ('FG_Nose_Thin', '', '', '', 'ID_Nose_Thin', '');

INSERT INTO StepFlow VALUES
 ('STEPS_Standard', 'ID_Stage_Foundation', 'ID_Step_Foundation_1', 1, 0, 'Foundation'),
 ('STEPS_Standard', 'ID_Stage_Bronzer', 'ID_Step_Bronzer_1', 1, 0, 'Bronzer'),
 ('STEPS_Standard', 'ID_Stage_Contouring', 'ID_Step_Contouring_1', 1, 0, 'Contouring_1'),
 ('STEPS_Standard', 'ID_Stage_Contouring', 'ID_Step_Contouring_2', 2, 1, 'Contouring_2'),
 ('STEPS_Standard', 'ID_Stage_EyebrowFilling', 'ID_Step_EyebrowFilling_1', 1, 1, 'None'),
 ('STEPS_Standard', 'ID_Stage_Eyeshadow', 'ID_Step_Eyeshadow_1', 1, 0, 'EyeShadow_1'),
 ('STEPS_Standard', 'ID_Stage_Eyeshadow', 'ID_Step_Eyeshadow_2', 2, 1, 'EyeShadow_2'),
 ('STEPS_Standard', 'ID_Stage_EyeLashCurler', 'ID_Step_EyeLashCurler_1', 1, 0, 'None'),
 ('STEPS_Standard', 'ID_Stage_FalseLashes', 'ID_Step_FalseLashes_1', 1, 0, 'None'),
 ('STEPS_Standard', 'ID_Stage_Mascara', 'ID_Step_Mascara_1', 1, 0, 'Mascara'),
 ('STEPS_Standard', 'ID_Stage_Blusher', 'ID_Step_Blusher_1', 1, 0, 'Blusher'),
 ('STEPS_Standard', 'ID_Stage_Blusher', 'ID_Step_Blusher_2', 2, 1, 'BlusherHighlight'),
 ('STEPS_Standard', 'ID_Stage_Lipstick', 'ID_Step_Lipstick_1', 1, 0, 'Lipstick');
