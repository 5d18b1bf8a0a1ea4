using UnityEngine;

/// <summary>
/// Game state contract; every step receives the controlling manager object.
/// </summary>
public interface Estados_Juego
{
    /// <summary>
    /// Se ejecuta cuando se entra al Estado.
    /// </summary>
    void Start(GameObject manager);

    /// <summary>
    /// Se ejecuta en el Update.
    /// </summary>
    void Ejecutar(GameObject manager);

    /// <summary>
    /// Se ejecuta cuando se sale del estado.
    /// </summary>
    void Salir(GameObject manager);
}
