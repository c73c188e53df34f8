/*
 * Builds the text of a shipping label by reading a template file and replacing its bracketed
 * placeholders with data for one guide, looked up by office and consecutive. The first table of
 * the lookup supplies the header row (names, addresses, cities, countries, weights, values and
 * date), which is cut into fixed-width pieces before substitution. The second table supplies item
 * rows written into numbered detail placeholders. The item count then chooses between a one-page
 * and a two-page layout. Any failure, or a lookup that does not return exactly one header row,
 * yields an empty string.
 */
using System;
using System.IO;
using System.Data;
using BRIDEVEL.Clases.Administracion;
using BRIDEVEL.Clases.Envios;

namespace BRIDEVEL.Clases
{
    public class RFID
    {


        /// <summary>
        /// Returns the filled template, or an empty string when the guide row is missing or any
        /// step throws; pstrFile is the template path, and pstrOficina plus pstrConsecutivo
        /// identify the guide.
        /// </summary>
        public string GenerarLabel(string pstrFile, string pstrOficina, string pstrConsecutivo)
        {
            try
            {
                String strLabel;
                StreamReader objStream;
                // The whole template is read into memory and the reader is closed before the
                // database lookup, so placeholders are replaced on an in-memory copy and the file
                // itself is never written.
                objStream = new StreamReader(pstrFile);
                strLabel = objStream.ReadToEnd();
                //elementos guia
                objStream.Close();

                // Table 0 must hold the guide header and table 1 its item rows; table 1 is read
                // later without a check, so if it is absent the resulting exception is caught
                // below.
                DataSet datGuiaLabel = Guia.TraerDatosGuia(pstrOficina, pstrConsecutivo);

                // Exactly one header row is required; zero or several rows return an empty label
                // rather than picking one.
                if (datGuiaLabel.Tables.Count > 0 && datGuiaLabel.Tables[0] != null && datGuiaLabel.Tables[0].Rows.Count == 1)
                {
                    // The code placed in [EPC] joins the office code and guide consecutive as
                    // stored in the row, e.g. office "10" and consecutive "555" give "10555";
                    // [GUIA] later uses the method arguments instead.
                    String strCodigoGuia = datGuiaLabel.Tables[0].Rows[0]["CODOFI"].ToString() + datGuiaLabel.Tables[0].Rows[0]["CONGUI"];
                    String strInformacionRemitente = datGuiaLabel.Tables[0].Rows[0]["NOMCLI"] + " " + datGuiaLabel.Tables[0].Rows[0]["APECLI"];
                    String strInformacionDestinatario = datGuiaLabel.Tables[0].Rows[0]["NOMDES"] + " " + datGuiaLabel.Tables[0].Rows[0]["APEDES"];
                    string strCiudadRemitente = string.Empty;
                    string strPaisRemitente = string.Empty;
                    string strCiudadDestinatario = string.Empty;
                    string strPaisDestinatario = string.Empty;
                    string strContenido1 = string.Empty;
                    string strContenido2 = string.Empty;
                    string strContenido3 = string.Empty;
                    string strContenido4 = string.Empty;
                    string strDireccionRemitente1 = string.Empty;
                    string strDireccionRemitenteLinea1 = string.Empty;
                    string strDireccionRemitente2 = string.Empty;
                    string strDireccionDestinatario1 = string.Empty;
                    string strDireccionDestinatario2 = string.Empty;
                    string strDireccionDestinatario3 = string.Empty;
                    string strPesoVolumetrico = string.Empty;
                    string strPesoTotal = string.Empty;
                    // Short-form copies of the names, cut further below to fit the narrower
                    // [2REMITENTE2] and [2DESTINATARIO2] fields.
                    string strRemitente2 = strInformacionRemitente;
                    string strDestinatario2 = strInformacionDestinatario;
                    string strDireccionR1 = string.Empty;
                    string strDireccionR2 = string.Empty;
                    string strDireccionD1 = string.Empty;
                    string strDireccionD2 = string.Empty;

                    // City and country names are resolved from the codes in the row; these
                    // constructors run inside the try, so a failing lookup empties the whole
                    // label.
                    Ciudad lciuOrigen = new BRIDEVEL.Clases.Administracion.Ciudad(datGuiaLabel.Tables[0].Rows[0]["CODCIU"].ToString());
                    strCiudadRemitente = lciuOrigen.Nombre;

                    Ciudad lciuDestino = new BRIDEVEL.Clases.Administracion.Ciudad(datGuiaLabel.Tables[0].Rows[0]["CODCIUDES"].ToString());
                    strCiudadDestinatario = lciuDestino.Nombre;

                    Pais paiOrigen = new BRIDEVEL.Clases.Administracion.Pais(datGuiaLabel.Tables[0].Rows[0]["CODPAI"].ToString());
                    strPaisRemitente = paiOrigen.Nombre;

                    Pais paiDestino = new BRIDEVEL.Clases.Administracion.Pais(datGuiaLabel.Tables[0].Rows[0]["CODPAIDES"].ToString());
                    strPaisDestinatario = paiDestino.Nombre;

                    strContenido1 = datGuiaLabel.Tables[0].Rows[0]["DESCON"].ToString();
                    strDireccionRemitente1 = datGuiaLabel.Tables[0].Rows[0]["DIRCLI"].ToString();
                    strDireccionDestinatario1 = datGuiaLabel.Tables[0].Rows[0]["DIRDES"].ToString();
                    strPesoVolumetrico = datGuiaLabel.Tables[0].Rows[0]["PESVOL"].ToString();
                    strPesoTotal = datGuiaLabel.Tables[0].Rows[0]["PESPAQ"].ToString();

                    // The content description is split into up to three 55-character lines:
                    // strContenido2, 3 and 4 hold the pieces in order, and strContenido1 keeps the
                    // leftover. Example: 120 characters give 55, 55 and 10; text past 165
                    // characters is left out; 55 or fewer go whole into strContenido2.
                    if (strContenido1.Length > 55)
                    {
                        strContenido2 = strContenido1.Substring(0, 55);
                        strContenido1 = strContenido1.Substring(55);

                        if (strContenido1.Length > 55)
                        {
                            strContenido3 = strContenido1.Substring(0, 55);
                            strContenido1 = strContenido1.Substring(55);

                            if (strContenido1.Length > 55)
                            {
                                strContenido4 = strContenido1.Substring(0, 55);
                                strContenido1 = strContenido1.Substring(55);

                            }
                            else { strContenido4 = strContenido1; }
                        }
                        else { strContenido3 = strContenido1; }
                    }
                    else
                    {
                        strContenido2 = strContenido1;
                    }
                    // The long sender line keeps at most 38 characters and the short copy at most
                    // 26; testing the already cut name gives the same result, because any name
                    // over 26 characters is cut either way.
                    if (strInformacionRemitente.Length > 38)
                    {
                        strInformacionRemitente = strInformacionRemitente.Substring(0, 38);
                    }
                    if (strInformacionRemitente.Length > 26)
                    {
                        strRemitente2 = strRemitente2.Substring(0, 26);
                    }
                    //para la primera linea
                    strDireccionRemitenteLinea1 = strDireccionRemitente1;
                    // The sender address fills two 38-character lines: a 50-character address
                    // gives 38 characters on the first line and the remaining 12 on the second,
                    // and characters past 76 are not shown.
                    if (strDireccionRemitente1.Length > 38)
                    {
                        strDireccionRemitenteLinea1 = strDireccionRemitente1.Substring(0, 38);
                        strDireccionRemitente2 = strDireccionRemitente1.Substring(38);
                        if (strDireccionRemitente2.Length > 38)
                        {
                            strDireccionRemitente2 = strDireccionRemitente2.Substring(0, 38);
                        }
                    }
                    // A second, narrower split into two 20-character pieces feeds
                    // [3DIRECCIONREMITENTE3] and [4DIRECCIONREMITENTE4]; the same 50-character
                    // address gives characters 1-20 and 21-40, dropping the last 10.
                    strDireccionR1 = strDireccionRemitente1;
                    if (strDireccionRemitente1.Length > 20)
                    {
                        strDireccionR1 = strDireccionRemitente1.Substring(0, 20);
                        strDireccionR2 = strDireccionRemitente1.Substring(20);
                        if (strDireccionR2.Length > 20)
                        {
                            strDireccionR2 = strDireccionR2.Substring(0, 20);
                        }
                    }
                    // The recipient uses narrower limits than the sender: 33 characters on the
                    // long line and 24 on the short copy.
                    if (strInformacionDestinatario.Length > 33)
                    {
                        strInformacionDestinatario = strInformacionDestinatario.Substring(0, 33);
                    }
                    if (strInformacionDestinatario.Length > 24)
                    {
                        strDestinatario2 = strInformacionDestinatario.Substring(0, 24);
                    }

                    //para la segunda linea
                    strDireccionDestinatario2 = strDireccionDestinatario1;
                    // The recipient address is split the same way as the sender's but at 33
                    // characters per line, so up to 66 characters appear.
                    if (strDireccionDestinatario1.Length > 33)
                    {
                        strDireccionDestinatario2 = strDireccionDestinatario1.Substring(0, 33);
                        strDireccionDestinatario3 = strDireccionDestinatario1.Substring(33);
                        if (strDireccionDestinatario3.Length > 33)
                        {
                            strDireccionDestinatario3 = strDireccionDestinatario3.Substring(0, 33);
                        }
                    }
                    // Short recipient address pieces, 20 characters each, as with the sender.
                    strDireccionD1 = strDireccionDestinatario1;
                    if (strDireccionDestinatario1.Length > 20)
                    {
                        strDireccionD1 = strDireccionDestinatario1.Substring(0, 20);
                        strDireccionD2 = strDireccionDestinatario1.Substring(20);
                        if (strDireccionD2.Length > 20)
                        {
                            strDireccionD2 = strDireccionD2.Substring(0, 20);
                        }
                    }
                    // Weights are cut to four characters, not rounded: "12.345" becomes "12.3" and
                    // "1234.5" becomes "1234".
                    if (strPesoVolumetrico.Length > 4)
                    {
                        strPesoVolumetrico = strPesoVolumetrico.Substring(0, 4);
                    }
                    if (strPesoTotal.Length > 4)
                    {
                        strPesoTotal = strPesoTotal.Substring(0, 4);
                    }
                    //datos guia
                    strLabel = strLabel.Replace("[EPC]", strCodigoGuia);
                    strLabel = strLabel.Replace("[1REMITENTE1]", strInformacionRemitente);
                    strLabel = strLabel.Replace("[1DIRECCIONREMITENTE1]", strDireccionRemitenteLinea1);
                    strLabel = strLabel.Replace("[2DIRECCIONREMITENTE2]", strDireccionRemitente2);
                    strLabel = strLabel.Replace("[CIUDADREMITENTE]", strCiudadRemitente);
                    strLabel = strLabel.Replace("[PAISREMITENTE]", strPaisRemitente);
                    // Phone numbers go in straight from the row with no length limit, unlike names
                    // and addresses.
                    strLabel = strLabel.Replace("[TELEFONOREMITENTE]", datGuiaLabel.Tables[0].Rows[0]["TELCLI"].ToString());

                    strLabel = strLabel.Replace("[1DESTINATARIO1]", strInformacionDestinatario);
                    strLabel = strLabel.Replace("[1DIRECCIONDESTINATARIO1]", strDireccionDestinatario2);
                    strLabel = strLabel.Replace("[2DIRECCIONDESTINATARIO2]", strDireccionDestinatario3);
                    strLabel = strLabel.Replace("[CIUDADDESTINATARIO]", strCiudadDestinatario);
                    strLabel = strLabel.Replace("[PAISDESTINATARIO]", strPaisDestinatario);
                    strLabel = strLabel.Replace("[TELEFONODESTINATARIO]", datGuiaLabel.Tables[0].Rows[0]["TELDES"].ToString());

                    strLabel = strLabel.Replace("[1CONTENIDO1]", strContenido2);
                    strLabel = strLabel.Replace("[2CONTENIDO2]", strContenido3);
                    strLabel = strLabel.Replace("[3CONTENIDO3]", strContenido4);

                    // The declared value and the collect flag are inserted in the row's own string
                    // form, without currency or other formatting.
                    strLabel = strLabel.Replace("[VALORDECLARADO]", datGuiaLabel.Tables[0].Rows[0]["VALDEC"].ToString());
                    strLabel = strLabel.Replace("[PESOVOLUMEN]", strPesoVolumetrico);
                    strLabel = strLabel.Replace("[PESOTOTAL]", strPesoTotal);
                    strLabel = strLabel.Replace("[GUIA]", pstrOficina + pstrConsecutivo);
                    strLabel = strLabel.Replace("[COLLECT]", datGuiaLabel.Tables[0].Rows[0]["ISCOLLECT"].ToString());
                    // The registration date is turned into text, parsed back and written as a
                    // short date, so both the parse and the output follow the server's current
                    // culture.
                    strLabel = strLabel.Replace("[FECHA]", Convert.ToDateTime(datGuiaLabel.Tables[0].Rows[0]["FECREGGUI"].ToString()).ToShortDateString());

                    strLabel = strLabel.Replace("[2REMITENTE2]", strRemitente2);
                    strLabel = strLabel.Replace("[2DESTINATARIO2]", strDestinatario2);
                    strLabel = strLabel.Replace("[3DIRECCIONREMITENTE3]", strDireccionR1);
                    strLabel = strLabel.Replace("[4DIRECCIONREMITENTE4]", strDireccionR2);
                    strLabel = strLabel.Replace("[3DIRECCIONDESTINATARIO3]", strDireccionD1);
                    strLabel = strLabel.Replace("[4DIRECCIONDESTINATARIO4]", strDireccionD2);

                    //contenido
                    int intLinea = 1;
                    // dblTotal sums VALOR_TOTAL across the item rows for the totals line, and
                    // intLinea, starting at 1, numbers the next [DETALLEn] placeholder.
                    double dblTotal = 0;
                    string strDetalle = string.Empty;

                    foreach (DataRow lrowd in datGuiaLabel.Tables[1].Rows)
                    {
                        // Each item becomes a 60-character line: product name cut or padded to 30,
                        // quantity right-aligned in 6, and unit and total values in currency
                        // format right-aligned in 12 each; a currency text longer than 12 is not
                        // cut, so that line grows.
                        string strProducto = lrowd["PRODUCTO"].ToString();

                        if (strProducto.Length > 30)
                        {
                            strProducto = strProducto.Substring(0, 30);
                        }
                        else
                        {
                            strProducto = strProducto.PadRight(30, ' ');
                        }

                        strDetalle = strProducto +
                            lrowd["CANTIDAD"].ToString().PadLeft(6, ' ') +
                            Convert.ToDouble(lrowd["VALOR_UNITARIO"]).ToString("C2").PadLeft(12, ' ') +
                            Convert.ToDouble(lrowd["VALOR_TOTAL"]).ToString("C2").PadLeft(12, ' ');

                        // Only the placeholder for this line number is replaced, so the template
                        // needs [DETALLE1], [DETALLE2] and so on in sequence.
                        strLabel = strLabel.Replace("[DETALLE" + intLinea + "]", strDetalle);
                        // The total adds the raw column values, not the formatted texts, so the
                        // two-decimal display of each line does not affect the sum.
                        dblTotal += Convert.ToDouble(lrowd["VALOR_TOTAL"].ToString());
                        intLinea += 1;
                    }

                    // Placeholders from the first unused number through [DETALLE48] are blanked;
                    // with 5 items intLinea is 6, so [DETALLE6] to [DETALLE48] become empty.
                    for (int i = intLinea; i < 49; i++)
                    {
                        strLabel = strLabel.Replace("[DETALLE" + i + "]", string.Empty);
                    }

                    // intLinea is the item count plus one, so up to 23 items give the one-page
                    // layout and 24 or more the two-page one; with one page the total goes under
                    // [TOTAL1].
                    if (intLinea < 25)
                    {
                        strLabel = strLabel.Replace("[LINEA TOTALES1]", "______________");
                        strLabel = strLabel.Replace("[TOTAL1]", dblTotal.ToString("C2").PadLeft(12, ' '));

                        strLabel = strLabel.Replace("[PAGINA1]", string.Empty);
                        // Only the text before the first '|' is kept; a template without '|' is
                        // returned whole.
                        strLabel = strLabel.Split('|')[0];
                    }
                    else
                    {
                        // Two-page layout: the page 1 total fields are blanked, both page numbers
                        // are filled and the total moves to the page 2 fields.
                        strLabel = strLabel.Replace("[LINEA TOTALES1]", string.Empty);
                        strLabel = strLabel.Replace("[TOTAL1]", string.Empty);

                        strLabel = strLabel.Replace("[PAGINA1]", "PAGINA: 1 de 2");
                        strLabel = strLabel.Replace("[PAGINA2]", "PAGINA: 2 de 2");

                        strLabel = strLabel.Replace("[LINEA TOTALES2]", "______________");
                        strLabel = strLabel.Replace("[TOTAL2]", dblTotal.ToString("C2").PadLeft(12, ' '));
                    }

                    return strLabel;
                }
                else
                {
                    return string.Empty;
                }
            }
            catch (Exception)
            {
                // Any exception, including a missing template file, a missing item table or a date
                // that does not parse, is swallowed and returned as an empty string, so callers
                // cannot tell the cause from the result.
                return string.Empty;
            }
        }
    }
}
