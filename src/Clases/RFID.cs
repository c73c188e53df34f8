/*
 * Builds the text of a shipping label by filling a template file with one shipment's data.
 * GenerarLabel reads the template and loads the shipment through Guia.TraerDatosGuia. It cuts each
 * field to the width its placeholder expects, then replaces bracketed tokens such as [EPC] or
 * [DETALLE1] throughout the text. Line items from the second table fill numbered detail slots, and
 * their count decides whether a one-page or two-page label is returned. Any failure yields an
 * empty string rather than an exception, including when the shipment is missing or matches more
 * than one row.
 */
using BraneTro.Clases.Administracion;
using System;
using System.Web;
using System.IO;
using System.Data;
using BraneTro.Clases.Envios;

namespace BraneTro.Clases
{
    /// <summary>
    /// Holds no state; each GenerarLabel call works only from its arguments, the template file and
    /// the database.
    /// </summary>
    public class RFID
    {
        /// <summary>
        /// Returns the filled template for the shipment identified by office plus consecutive. It
        /// returns an empty string when the data set has no tables, when the first table does not
        /// hold exactly one row, or when any step throws. pstrFile is a path that is read in full
        /// on every call.
        /// </summary>
        public string GenerarLabel(string pstrFile, string pstrOficina, string pstrConsecutivo)
        {
            try
            {
                // The whole template is loaded into one string so that every replacement below
                // works on it in memory. String.Replace swaps every occurrence of a token, not
                // only the first one.
                StreamReader objsr = new StreamReader(pstrFile);
                string zpl = objsr.ReadToEnd();
                objsr.Close();

                DataSet dsDatos = Guia.TraerDatosGuia(pstrOficina, pstrConsecutivo);
                if (dsDatos.Tables.Count > 0)
                {
                    // Only a single matching row is accepted; zero or several rows fall through to
                    // the empty-string return below.
                    if (dsDatos.Tables[0].Rows.Count == 1)
                    {
                        // The tag value is the office code followed by the consecutive, both read
                        // from the row and joined with no separator.
                        string strEPC = dsDatos.Tables[0].Rows[0]["CODOFI"].ToString() + dsDatos.Tables[0].Rows[0]["CONGUI"];
                        string strRemitente = dsDatos.Tables[0].Rows[0]["NOMCLI"] + " " + dsDatos.Tables[0].Rows[0]["APECLI"];
                        string strDestinatario = dsDatos.Tables[0].Rows[0]["NOMDES"] + " " + dsDatos.Tables[0].Rows[0]["APEDES"];
                        string strCiudadRemitente = string.Empty;
                        string strPaisRemitente = string.Empty;
                        string strCiudadDestinatario = string.Empty;
                        string strPaisDestinatario = string.Empty;
                        string strContenido = string.Empty;
                        string strContenido_1 = string.Empty;
                        string strContenido_2 = string.Empty;
                        string strContenido_3 = string.Empty;
                        string strDireccionRemitenteI = string.Empty;
                        string strDireccionRemitenteII = string.Empty;
                        string strDireccionRemitenteIII = string.Empty;
                        string strDireccionRemitenteIV = string.Empty;
                        string strDireccionDestinatarioI = string.Empty;
                        string strDireccionDestinatarioII = string.Empty;
                        string strDireccionDestinatarioIII = string.Empty;
                        string strDireccionDestinatarioIV = string.Empty;
                        string strPesoTotal = string.Empty;
                        string strPesoVolumen = string.Empty;
                        // Copies of the full names, kept for a second, narrower set of
                        // placeholders that is filled near the end.
                        string strRemitente_1 = strRemitente;
                        string strDestinatario_1 = strDestinatario;
                        string strDireccionRemitenteIIV = string.Empty;
                        string strDireccionDestinatarioIIV = string.Empty;

                        // City and country names are looked up separately for the sender and the
                        // recipient by their codes. The same variable is reused for the second
                        // lookup.
                        Ciudad objCiudad = new Ciudad(dsDatos.Tables[0].Rows[0]["CODCIU"].ToString());
                        strCiudadRemitente = objCiudad.Nombre;
                        objCiudad = new Ciudad(dsDatos.Tables[0].Rows[0]["CODCIUDES"].ToString());
                        strCiudadDestinatario = objCiudad.Nombre;

                        Pais objPais = new Pais(dsDatos.Tables[0].Rows[0]["CODPAI"].ToString());
                        strPaisRemitente = objPais.Nombre;
                        objPais = new Pais(dsDatos.Tables[0].Rows[0]["CODPAIDES"].ToString());
                        strPaisDestinatario = objPais.Nombre;

                        strContenido = dsDatos.Tables[0].Rows[0]["DESCON"].ToString();
                        strDireccionRemitenteI = dsDatos.Tables[0].Rows[0]["DIRCLI"].ToString();
                        strDireccionDestinatarioI = dsDatos.Tables[0].Rows[0]["DIRDES"].ToString();
                        strPesoVolumen = dsDatos.Tables[0].Rows[0]["PESVOL"].ToString();
                        strPesoTotal = dsDatos.Tables[0].Rows[0]["PESPAQ"].ToString();

                        if (strContenido.Length > 55)
                        {
                            strContenido_1 = strContenido.Substring(0, 55);
                            strContenido = strContenido.Substring(55);
                            if (strContenido.Length > 55)
                            {
                                strContenido_2 = strContenido.Substring(0, 55);
                                strContenido = strContenido.Substring(55);
                                if (strContenido.Length > 55)
                                {
                                    strContenido_3 = strContenido.Substring(0, 55);
                                    strContenido = strContenido.Substring(55);
                                }
                                else
                                    strContenido_3 = strContenido;
                            }
                            else
                                strContenido_2 = strContenido;
                        }
                        else
                            strContenido_1 = strContenido;

                        // The sender name is cut to 38 characters for the main field and to 26 for
                        // the copy used by [2REMITENTE2].
                        if (strRemitente.Length > 38)
                            strRemitente = strRemitente.Substring(0, 38);
                        if (strRemitente_1.Length > 26)
                            strRemitente_1 = strRemitente_1.Substring(0, 26);

                        // The sender address gets two layouts. The first uses two 38-character
                        // lines, so a 50-character address yields 38 then 12. The second uses two
                        // 20-character lines, so the same address yields characters 0-19 and
                        // 20-39, and characters 40-49 appear in neither. A short address keeps its
                        // whole text in the first line and leaves the second empty.
                        strDireccionRemitenteII = strDireccionRemitenteI;
                        if (strDireccionRemitenteI.Length > 38)
                        {
                            strDireccionRemitenteII = strDireccionRemitenteI.Substring(0, 38);
                            strDireccionRemitenteIII = strDireccionRemitenteI.Substring(38);
                            if (strDireccionRemitenteIII.Length > 38)
                                strDireccionRemitenteIII = strDireccionRemitenteIII.Substring(0, 38);
                        }
                        if (strDireccionRemitenteI.Length > 20)
                        {
                            strDireccionRemitenteIV = strDireccionRemitenteI.Substring(0, 20);
                            strDireccionRemitenteIIV = strDireccionRemitenteI.Substring(20);

                            if (strDireccionRemitenteIIV.Length > 20)
                                strDireccionRemitenteIIV = strDireccionRemitenteIIV.Substring(0, 20);
                        }

                        // Recipient fields follow the same pattern with narrower limits: 33 and 24
                        // characters for the name, 33-character lines for the first address layout
                        // and 20-character lines for the second.
                        if (strDestinatario.Length > 33)
                            strDestinatario = strDestinatario.Substring(0, 33);
                        if (strDestinatario_1.Length > 24)
                            strDestinatario_1 = strDestinatario_1.Substring(0, 24);

                        strDireccionDestinatarioII = strDireccionDestinatarioI;
                        if (strDireccionDestinatarioI.Length > 33)
                        {
                            strDireccionDestinatarioII = strDireccionDestinatarioI.Substring(0, 33);
                            strDireccionDestinatarioIII = strDireccionDestinatarioI.Substring(33);
                            if (strDireccionDestinatarioIII.Length > 33)
                                strDireccionDestinatarioIII = strDireccionDestinatarioIII.Substring(0, 33);
                        }
                        if (strDireccionDestinatarioI.Length > 20)
                        {
                            strDireccionDestinatarioIV = strDireccionDestinatarioI.Substring(0, 20);
                            strDireccionDestinatarioIIV = strDireccionDestinatarioI.Substring(20);

                            if (strDireccionDestinatarioIIV.Length > 20)
                                strDireccionDestinatarioIIV = strDireccionDestinatarioIIV.Substring(0, 20);
                        }

                        // Weights are cut as text, not rounded: "12.345" becomes "12.3" and
                        // "1234.5" becomes "1234".
                        if (strPesoVolumen.Length > 4)
                            strPesoVolumen = strPesoVolumen.Substring(0, 4);
                        if (strPesoTotal.Length > 4)
                            strPesoTotal = strPesoTotal.Substring(0, 4);


                        // Each token is replaced by its prepared value, and a token absent from
                        // the template simply matches nothing. The phone numbers, declared value
                        // and collect flag come straight from the row.
                        zpl = zpl.Replace("[EPC]", strEPC);
                        zpl = zpl.Replace("[1REMITENTE1]", strRemitente);
                        zpl = zpl.Replace("[1DIRECCIONREMITENTE1]", strDireccionRemitenteII);
                        zpl = zpl.Replace("[2DIRECCIONREMITENTE2]", strDireccionRemitenteIII);
                        zpl = zpl.Replace("[CIUDADREMITENTE]", strCiudadRemitente);
                        zpl = zpl.Replace("[PAISREMITENTE]", strPaisRemitente);
                        zpl = zpl.Replace("[TELEFONOREMITENTE]", dsDatos.Tables[0].Rows[0]["TELCLI"].ToString());
                        zpl = zpl.Replace("[1DESTINATARIO1]", strDestinatario);
                        zpl = zpl.Replace("[1DIRECCIONDESTINATARIO1]", strDireccionDestinatarioII);
                        zpl = zpl.Replace("[2DIRECCIONDESTINATARIO2]", strDireccionDestinatarioIII);
                        zpl = zpl.Replace("[CIUDADDESTINATARIO]", strCiudadDestinatario);
                        zpl = zpl.Replace("[PAISDESTINATARIO]", strPaisDestinatario);
                        zpl = zpl.Replace("[TELEFONODESTINATARIO]", dsDatos.Tables[0].Rows[0]["TELDES"].ToString());
                        zpl = zpl.Replace("[1CONTENIDO1]", strContenido_1);
                        zpl = zpl.Replace("[2CONTENIDO2]", strContenido_2);
                        zpl = zpl.Replace("[3CONTENIDO3]", strContenido_3);
                        zpl = zpl.Replace("[VALORDECLARADO]", dsDatos.Tables[0].Rows[0]["VALDEC"].ToString());
                        zpl = zpl.Replace("[PESOVOLUMEN]", strPesoVolumen);
                        zpl = zpl.Replace("[PESOTOTAL]", strPesoTotal);
                        zpl = zpl.Replace("[GUIA]", pstrOficina + pstrConsecutivo);
                        zpl = zpl.Replace("[COLLECT]", dsDatos.Tables[0].Rows[0]["ISCOLLECT"].ToString());
                        // The registration date is parsed from its string form and written in the
                        // current culture's short-date format. A value that cannot be parsed
                        // throws, and the catch then returns an empty string.
                        zpl = zpl.Replace("[FECHA]", Convert.ToDateTime(dsDatos.Tables[0].Rows[0]["FECREGGUI"].ToString()).ToShortDateString());

                        // Second set of tokens, filled with the narrower name copies and the
                        // 20-character address lines.
                        zpl = zpl.Replace("[2REMITENTE2]", strRemitente_1);
                        zpl = zpl.Replace("[2DESTINATARIO2]", strDestinatario_1);
                        zpl = zpl.Replace("[3DIRECCIONREMITENTE3]", strDireccionRemitenteIV);
                        zpl = zpl.Replace("[4DIRECCIONREMITENTE4]", strDireccionRemitenteIIV);
                        zpl = zpl.Replace("[3DIRECCIONDESTINATARIO3]", strDireccionDestinatarioIV);
                        zpl = zpl.Replace("[4DIRECCIONDESTINATARIO4]", strDireccionDestinatarioIIV);

                        // i is the next detail slot, starting at 1. dbl_Total sums VALOR_TOTAL
                        // over all items for the totals line.
                        int i = 1;
                        double dbl_Total = 0;
                        foreach (DataRow drCiclo in dsDatos.Tables[1].Rows)
                        {
                            // Each detail line is built in fixed columns: the product padded or
                            // cut to 30, the quantity right-aligned in 6, and the unit and line
                            // values as two-decimal currency right-aligned in 12 each. That gives
                            // 60 characters when the numbers fit. PadLeft never shortens, so a
                            // longer currency string widens the line.
                            string strProducto = drCiclo["PRODUCTO"].ToString();
                            if (strProducto.Length > 30)
                                strProducto = strProducto.Substring(0, 30);
                            else
                                strProducto = strProducto.PadRight(30, ' ');

                            string strLineaDetalle = strProducto + drCiclo["CANTIDAD"].ToString().PadLeft(6, ' ') + Convert.ToDouble(drCiclo["VALOR_UNITARIO"]).ToString("C2").PadLeft(12, ' ') + Convert.ToDouble(drCiclo["VALOR_TOTAL"]).ToString("C2").PadLeft(12, ' ');
                            zpl = zpl.Replace("[DETALLE" + i + "]", strLineaDetalle);
                            dbl_Total += Convert.ToDouble(drCiclo["VALOR_TOTAL"].ToString());
                            i++;
                        }
                        // Clears the unused slots from i up to [DETALLE48]; with 3 items, slots 4
                        // to 48 become empty.
                        for (int j = i; j < 49; j++)
                        {
                            zpl = zpl.Replace("[DETALLE" + j + "]", string.Empty);
                        }
                        // After the loop i is the item count plus one, so i below 25 means at most
                        // 24 items, which fit one page. In that case the totals go in the first
                        // totals slot and only the text before the first '|' is kept, so nothing
                        // the template holds after it is returned. With 25 or more items the whole
                        // text is returned. The first page then loses its totals, both pages get
                        // page numbers, and the totals move to the second slots.
                        if (i < 25)
                        {
                            zpl = zpl.Replace("[LINEA TOTALES1]", "______________");
                            zpl = zpl.Replace("[TOTAL1]", dbl_Total.ToString("C2").PadLeft(12, ' '));
                            zpl = zpl.Replace("[PAGINA1]", string.Empty);

                            string[] strEtiquetas = zpl.Split('|');
                            zpl = strEtiquetas[0];
                        }
                        else
                        {
                            zpl = zpl.Replace("[LINEA TOTALES1]", string.Empty);
                            zpl = zpl.Replace("[TOTAL1]", string.Empty);
                            zpl = zpl.Replace("[PAGINA1]", "PAGINA: 1 de 2");
                            zpl = zpl.Replace("[PAGINA2]", "PAGINA: 2 de 2");
                            zpl = zpl.Replace("[LINEA TOTALES2]", "______________");
                            zpl = zpl.Replace("[TOTAL2]", dbl_Total.ToString("C2").PadLeft(12, ' '));
                        }

                        return zpl;
                    }
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
