// Layer numbers that GameObjectUtilities.SetSortingLayer gives to objects; 12 draws above the overlay.
public enum OrderSortingInScene
{
    MAP = 0,
    TUTORIAL = 12
}
