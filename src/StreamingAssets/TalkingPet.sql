-- Saved pet state: created when missing, never dropped.
CREATE TABLE IF NOT EXISTS t_PetItem(ItemId TEXT, Opens TEXT);
